/*
 * Handles background-worker completion, refreshes the grids from worker threads, and builds and
 * runs the right-click menu for bank transaction rows. Grid and button updates are pushed through
 * Invoke onto the control that owns them. The account grid is only touched once its HandleCreated
 * event has set a shared ready flag, so SetHandles must run before any worker reports back. The
 * popup handler adds its items each time the menu is about to show, gated by read-only users,
 * license level, manual accounts and a held Control key. Deletions mark rows Delete and Taint,
 * then push the change through the shared PersistentData lists and UpdateData.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using BankFileParser;
using DevExpress.XtraGrid.Views.Grid;
using KonvUiToolbox;
using TalroZa;

namespace BankAfstemningUI
{
    public partial class MainForm
    {
        #region Events

        /// <summary>
        /// Enables header buttons 1 to 3 of externalgc when the chosen account has mapped, ignored
        /// or returned transactions, and disables all of them through SetAllExternalGcButtons when
        /// no account is chosen. For example, NoOfTransactionMapped 0 and NoOfTransactionIgnored 4
        /// leave button 1 disabled and button 2 enabled. Button 0 is never changed here. Any
        /// exception, such as from a disposed control during Invoke, is swallowed, so the buttons
        /// keep their previous state.
        /// </summary>
        private void CountWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                externalgc.Invoke(new MethodInvoker(() =>
                {
                    if (PersistentData.AfstemChosenAccount != null)
                    {
                        externalgc.CustomHeaderButtons[1].Enabled = PersistentData.AfstemChosenAccount.NoOfTransactionMapped > 0;
                        externalgc.CustomHeaderButtons[2].Enabled = PersistentData.AfstemChosenAccount.NoOfTransactionIgnored > 0;
                        externalgc.CustomHeaderButtons[3].Enabled = PersistentData.AfstemChosenAccount.NoOfTransactionReturned > 0;
                    }
                    else
                        SetAllExternalGcButtons(false);
                }));
            }
            catch { }
        }

        /// <summary>
        /// Takes the same full refresh path as AddressWorkerCompleted, so finishing either worker
        /// redraws the accounts page, the account grid and the report page.
        /// </summary>
        private void TagWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UpdateDataGridFromThread();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Must run before the EAgc handle exists. If the HandleCreated subscription is missed,
        /// AfstemAccountsHandleReady stays false and UpdateDataGridFromThread never refreshes EAgc.
        /// The two pages register their own handles through their own SetHandles calls.
        /// </summary>
        void SetHandles()
        {
            //--- MultiThread stuff, cannot invoke a handle till after a handle has been created
            EAgc.HandleCreated += EAgc_HandleCreated;
            PersistentData.ReportPage.SetHandles();
            PersistentData.AccountsPage.SetHandles();
            //--- listen for messages
            Cache.PersistentData.InternalMessageHandler.MessageReceived += MessageReceived;
        }


        /// <summary>
        /// Only InfoMessages are handled: BoolMessage true shows the last-info label and false
        /// hides it. Any other message type throws ArgumentOutOfRangeException on the raising
        /// thread, so a new message type sent through InternalMessageHandler needs its own branch
        /// here first.
        /// </summary>
        void MessageReceived(object sender, InternalMessage e)
        {
            if (e.MessageType == InternalMessageType.InfoMessages)
            {
                this.lastInfoMessagesLabel.Visibility = (
                    e.BoolMessage
                        ? DevExpress.XtraBars.BarItemVisibility.Always
                        : DevExpress.XtraBars.BarItemVisibility.Never);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// Occurs when a control's handle is created.	
        /// </summary>
        void EAgc_HandleCreated(object sender, EventArgs e)
        {
            // Invoke on a control with no handle throws, so UpdateDataGridFromThread reads this
            // flag before it calls EAgc.Invoke.
            PersistentData.AfstemAccountsHandleReady = true;
        }

        /// <summary>
        /// Refreshes three views in turn: the accounts page, then the EAgc account grid (only when
        /// its handle is ready and it is visible), then the report page. The single catch covers
        /// all three, so an exception in an earlier step skips every later one. For example, a
        /// failure in the accounts page leaves the report page unrefreshed.
        /// </summary>
        void UpdateDataGridFromThread()
        {
            try
            {
                PersistentData.AccountsPage.UpdateDataGridFromThread();

                if (PersistentData.AfstemAccountsHandleReady && EAgc.Visible)
                {
                    EAgc.Invoke(new MethodInvoker(() =>
                    {
                        // A pending refresh request rebinds the account data source to the
                        // remembered selected id before RefreshData runs, so the grid redraws the
                        // newly bound rows rather than the old ones.
                        if (PersistentData.IsRefreshing)
                        {
                            SetAccountDataSource(PersistentData.IsRefreshingSelectedId);
                            // Clearing the refreshing state right after the rebind means a later
                            // worker completion only calls RefreshData and does not rebind again.
                            SetRefreshing(false, -1);
                        }

                        EAgv.RefreshData();
                    }));
                }

                PersistentData.ReportPage.UpdateDataGridFromThread();
            }
            catch
            { }
        }

        void AddressWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UpdateDataGridFromThread();
        }

        /// <summary>
        /// Redraws the bank transaction grid after the duplicate scan, but not when the scan was
        /// cancelled or when the reconciliation tab is not the selected page. Exceptions are
        /// swallowed.
        /// </summary>
        void DuplicateWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled || pagestc.SelectedTabPage != afstemtp)
                    return; //-- Cancel or not current suppress

                banktranslistgc.Invoke(new MethodInvoker(() =>
                {
                    BankTransgv.RefreshData();
                }));
            }
            catch
            { }
        }

        #region External Transactions Grid
        /// <summary>
        /// Deletes the selected external transactions after confirmation. The guards run in order:
        /// an account with transactions must be selected, the account test must pass, at least one
        /// row must be selected, and the user must answer OK.
        /// </summary>
        void ExtTransgv_SletPoster(object sender, EventArgs e)
        {
            if (!PersistentData.AccountAndTransactionsSelected)
                return;

            var extAccount = GetSelectedEAgvBankAccount();
            // This returns only when the account is both non-manual and reconciled ViaBank. A
            // non-manual account with another reconciliation type goes on to deletion.
            if (!extAccount.IsManual && extAccount.ReconciliationType == ReconType.ViaBank) //--- can only be applied to manual accounts
                return;

            var dirtyRows = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);
            if (!dirtyRows.Any())
                return; //-- nothing to do

            if (
                KonvUiToolbox.Dialogs.QuestionBox(
                    Properties.Resources.MainForm_BankTransgv_SletPoster_Onsker_du_at_slette_valgte_poster___,
                    Properties.Resources.MainForm_BankTransgv_SletPoster_Slet_poster___) !=
                DialogResult.OK)
                return;

            // The mapped check runs after the confirmation, and one mapped row blocks the whole
            // batch. With three rows selected and one mapped, the error is shown and none of the
            // three is marked.
            if (dirtyRows.Exists(et => et.IsMapped))
            {
                PersistentData.ShowError(Properties.Resources.MainForm_BankTransgv_SletPoster_Afstemte_poster_kan_ikke_slettes__fjern_afstemning_forst);
                return;
            }

            // Setting Delete and calling Taint on each row is how the list delete in the next step
            // finds the rows to remove.
            foreach (var transaction in dirtyRows)
            {
                transaction.Delete = true;
                transaction.Taint();
            }


            // The list removal runs before UpdateData so the refresh no longer shows the removed
            // rows.
            PersistentData.ExternalTransactionList.DeleteFromExternalTransactionList();
            UpdateData(new UpdateBehavior());

        }

        #endregion
        #region Bank Transactions Grid

        /// <summary>
        /// Same guard chain as the external delete, except the account test is IsManual alone, so
        /// any non-manual account returns here whatever its reconciliation type.
        /// </summary>
        void BankTransgv_SletPoster(object sender, EventArgs e)
        {
            if (!PersistentData.AccountAndTransactionsSelected)
                return;

            if (!GetSelectedEAgvBankAccount().IsManual)
                return; //-- can only be applied to manual accounts

            var dirtyRows = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv);
            if (!dirtyRows.Any())
                return; //-- nothing to do

            if (
                KonvUiToolbox.Dialogs.QuestionBox(
                    Properties.Resources.MainForm_BankTransgv_SletPoster_Onsker_du_at_slette_valgte_poster___,
                    Properties.Resources.MainForm_BankTransgv_SletPoster_Slet_poster___) !=
                DialogResult.OK)
                return;

            if (dirtyRows.Exists(et => et.IsMapped))
            {
                PersistentData.ShowError(Properties.Resources.MainForm_BankTransgv_SletPoster_Afstemte_poster_kan_ikke_slettes__fjern_afstemning_forst);
                return;
            }

            foreach (var transaction in dirtyRows)
            {
                transaction.Delete = true;
                transaction.Taint();
            }

            // The bank list is updated for the active user first, so the duplicate worker receives
            // the list after the deletions. When that worker finishes, DuplicateWorkerCompleted
            // redraws BankTransgv, provided the reconciliation tab is still selected.
            PersistentData.BankTransactionList.UpdateBankTransactions(SystemData.Instance.ActiveUser, true);
            PersistentData.BackGroundWorkerHandler.RunDuplicateWork(GetDuplicateWorkerData(PersistentData.BankTransactionList));
            UpdateData(new UpdateBehavior());

        }


        /// <summary>
        /// Marks the selected bank rows as not to be reconciled. If any selected row is mapped or
        /// reversed, the whole action is refused. An empty selection passes every check, changes
        /// nothing and still refreshes the display. Only the display is refreshed;
        /// UpdateBankTransactions is not called here, unlike in StopTilbageFoerActionBt.
        /// </summary>
        void IgnoreActionBt(object sender, EventArgs e)
        {
            if (!PersistentData.AccountAndTransactionsSelected)
                return;
            if (SystemData.Instance.ActiveUser.IsReadonly)
                return;
            var dirtyRows = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv);

            if (dirtyRows.Exists(et => et.IsMapped || et.IsTilbageFoert))
            {
                PersistentData.ShowError(Properties.Resources.MainForm_IgnoreActionBt_Afstemte_eller_tilbageforte_poster_kan_ikke_ignoreres);
                return;
            }

            // Rows that are already ignored are skipped, so only rows whose flag actually changes
            // are set.
            foreach (var t in dirtyRows.Where(bt => !bt.Ignore))
            {
                t.Ignore = true;

            }
            UpdateChosenBankRecordDisplayed();
        }

        /// <summary>
        /// Clears Ignore on the selected rows. There is no mapped or reversed check, because
        /// clearing the flag on such rows is allowed.
        /// </summary>
        void StopIgnoreActionBt(object sender, EventArgs e)
        {
            if (!PersistentData.AccountAndTransactionsSelected)
                return;
            if (SystemData.Instance.ActiveUser.IsReadonly)
                return;
            foreach (var t in DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv).Where(bt => bt.Ignore))
            {
                t.Ignore = false;
            }
            UpdateChosenBankRecordDisplayed();
        }

        /// <summary>
        /// Each item carries the grid view that raised the menu in Tag. Read-only users get no
        /// items added at all.
        /// </summary>
        void BankTransgv_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Both a null event argument and a null menu return before any item is built.
            if(e?.Menu == null)
                return;

            if (SystemData.Instance.ActiveUser.IsReadonly)
                return;


            var menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Tilbageført_transaktion, TilbageFoerActionBt)
            {
                BeginGroup = true,
                Shortcut = Shortcut.CtrlQ,
                Tag = sender
            };
            e.Menu.Items.Add(menuItem);

            menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Fortryd__Tilbagefort_af_transaktion, StopTilbageFoerActionBt)
            {
                Shortcut = Shortcut.CtrlShiftQ,
                Tag = sender
            };
            e.Menu.Items.Add(menuItem);

            menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.Automarker_tilbageforsel, MarkTilbageFoerAction)
            {
                Shortcut = Shortcut.CtrlShiftA,
                Tag = sender
            };
            e.Menu.Items.Add(menuItem);

            // Users with DisableMarkAsDoNotReconsiliate set see neither the ignore item nor the
            // undo-ignore item.
            if (!SystemData.Instance.ActiveUser.DisableMarkAsDoNotReconsiliate)
            {
                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Skal_ikke_afstemmes, IgnoreActionBt)
                {
                    Shortcut = Shortcut.CtrlU,
                    BeginGroup = true,
                    Tag = sender
                };
                e.Menu.Items.Add(menuItem);

                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Fortryd__skal_ikke_afstemmes, StopIgnoreActionBt)
                {
                    Shortcut = Shortcut.CtrlShiftU,
                    Tag = sender
                };
                e.Menu.Items.Add(menuItem);
            }

            menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Find_modpost_forslag, CalculateBankMatch)
            {
                Shortcut = Shortcut.CtrlM,
                BeginGroup = true,
                Tag = sender
            };
            e.Menu.Items.Add(menuItem);

            menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.Find_next_modpost_forslag, CalculateNextBankMatch)
            {
                Shortcut = Shortcut.CtrlShiftM,
                Tag = sender
            };
            e.Menu.Items.Add(menuItem);

            //-- Med mindre andet er angivet kan der ikke redigeres i punktopstillingerne
            var enabled = false;
            // enabled becomes true only when EAgv has a focused ExternalAccount row reconciled
            // ViaBank. With no focused row it stays false, which greys out every attachment,
            // journal-line, placement and auto-posting item below.
            if (DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out var ea))
                enabled = ea.ReconciliationType == ReconType.ViaBank;

            // The attachment, journal-line, diff, placement and note items are only added with a
            // normal license. Without one they are missing from the menu rather than shown greyed
            // out.
            if (PersistentData.HasNormalLicense())
            {
                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Tilknyt_pdffil, AttachPdfFile)
                {
                    BeginGroup = true,
                    Shortcut = Shortcut.CtrlT,
                    Tag = sender,
                    Enabled = enabled
                };
                e.Menu.Items.Add(menuItem);

                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Tilknyt_fil, AttachFile)
                {
                    Shortcut = Shortcut.CtrlG,
                    Tag = sender,
                    Enabled = enabled
                };
                e.Menu.Items.Add(menuItem);

                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Fjern_vedhaftet_fil, RemoveAttachedFile)
                {
                    Shortcut = Shortcut.CtrlShiftT,
                    Tag = sender,
                    Enabled = enabled
                };
                e.Menu.Items.Add(menuItem);

                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Opret_bogforingslinje_r_, AddKladdelin)
                {
                    BeginGroup = true,
                    Shortcut = Shortcut.CtrlShiftK,
                    Tag = sender,
                    Enabled = enabled
                };
                e.Menu.Items.Add(menuItem);

                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Opret_bogforingslinje_r___ret_tekst, AddKladdelinTekst)
                {
                    Shortcut = Shortcut.CtrlShiftR,
                    Tag = sender,
                    Enabled = enabled
                };
                e.Menu.Items.Add(menuItem);

                //-- Kun vis funktion, hvis der er mulighed for at slette beløb
                if (SystemData.Instance.UserSettings.DankladdelinIEn)
                {
                    menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Fjern_bogforingslinje_r_, RemoveKladdelin)
                    {
                        Shortcut = Shortcut.CtrlShiftF,
                        Tag = sender,
                        Enabled = enabled
                    };
                    e.Menu.Items.Add(menuItem);
                }

                // Tag is unboxed straight to decimal, so it must hold a boxed decimal, or the cast
                // throws and the menu stops being built. The diff entry is enabled only for a
                // nonzero remainder on a ViaBank account. For example, a Tag of 0m disables it
                // even when enabled is true.
                var enabledDiffJE = (decimal)checkRemaining.Tag != 0 && enabled;
                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.Create_Diff_journalEntry,AddKladdeLinBankDiff)
                {
                    Tag = sender,
                    Enabled = enabledDiffJE
                };
                e.Menu.Items.Add(menuItem);

                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_ShowPlacement, BankTransgv_VisKladdelin)
                {
                    Tag = sender,
                    Enabled = enabled
                        
                };
                e.Menu.Items.Add(menuItem);

                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Posteringsnote, EditNote)
                {
                    BeginGroup = true,
                    Shortcut = Shortcut.CtrlShiftN,
                    Tag = sender
                };
                e.Menu.Items.Add(menuItem);
            }

            menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Exporter_til_Excel, BankTransgv_ExcelExport)
            {
                BeginGroup = true,
                Shortcut = Shortcut.CtrlShiftE,
                Tag = sender
            };
            e.Menu.Items.Add(menuItem);

            menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Exporter_til_Valg_Excel, BankTransgv_ExcelValgExport)
            {
                Shortcut = Shortcut.CtrlShiftO,
                Tag = sender
            };
            e.Menu.Items.Add(menuItem);

            menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_ExportAllToExcel, BankTransgv_ExcelAllExport)
            {
                Shortcut = Shortcut.CtrlShiftP,
                Tag = sender
            };
            e.Menu.Items.Add(menuItem);

            menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Visextradata, BankTransgv_VisEkstradata)
            {
                BeginGroup = true,
                Tag = sender
            };
            e.Menu.Items.Add(menuItem);

            // The account lookup uses the null-conditional test, so the delete item is simply left
            // out when no account is selected or the account is not manual.
            var bankAccount = GetSelectedEAgvBankAccount();
            if (bankAccount?.IsManual == true)
            {
                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Slet_post_er_, BankTransgv_SletPoster)
                {
                    BeginGroup = true,
                    Shortcut = Shortcut.ShiftDel,
                    Tag = sender
                };
                e.Menu.Items.Add(menuItem);

            }

            // The auto-posting submenu needs both the user permission and a normal license. The
            // submenu and both of its items share the ViaBank enabled flag.
            if (SystemData.Instance.ActiveUser.HasAllowAutoKontering && PersistentData.HasNormalLicense())
            {
                var dxSubMenu = new DevExpress.Utils.Menu.DXSubMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Auto_konteringsregler)
                {
                    BeginGroup = true,
                    Enabled = enabled,
                };

                var subMenu = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Opret,AddAutoKonteringsRegel)
                {
                    Tag = sender,
                    Enabled = enabled
                };

                dxSubMenu.Items.Add(subMenu);

                subMenu = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Vedligehold, RedigerAutoKonteringsRegel)
                {
                    Tag = sender,
                    Enabled = enabled
                };
                
                dxSubMenu.Items.Add(subMenu);
                e.Menu.Items.Add(dxSubMenu);
            }

            // ModifierKeys is read when the menu opens, so holding Control while right-clicking
            // adds the duplicate and translate items. Read-only users never reach this point,
            // because the earlier return already left the handler.
            if (ModifierKeys.HasFlag(Keys.Control) && !SystemData.Instance.ActiveUser.IsReadonly)
            {
                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Marker_som_dublet, BankTransgv_DubletPoster)
                {
                    BeginGroup = true,
                    Tag = sender,
                };
                e.Menu.Items.Add(menuItem);
                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Fjern_dublet_markering, BankTransgv_DubletPosterFjern)
                {
                    Tag = sender,
                };
                e.Menu.Items.Add(menuItem);
                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Vis_fjernede_dubletter, BankTransgv_VisDubletPoster)
                {
                    Tag = sender,
                };
                e.Menu.Items.Add(menuItem);
                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_AutoMarker_dubletter, BankTransgv_FjernDubletPoster)
                {
                    Tag = sender,
                };
                e.Menu.Items.Add(menuItem);
                menuItem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Oversæt_med_ordbog, BankTransgv_Translate)
                {
                    Tag = sender,
                };
                e.Menu.Items.Add(menuItem);
            }
        }

        /// <summary>
        /// Opens the auto-posting rule dialog modally. In create mode the rule is built from the
        /// first selected row and the chosen account; with no selection, FirstOrDefault passes
        /// null. In edit mode a rule is looked up only when exactly one row is selected; otherwise
        /// rule stays null and the dialog is handed null. The dialog result is not used here.
        /// </summary>
        private void HandleAutoKonteringsRegel(bool create)
        {
            BogfoerRegel rule = null;
            var form = new UcDialog(null, true)
            {
                Text = Properties.Resources.SystemSettingsUc_SetupUi_Autokontering,
                FormBorderStyle = FormBorderStyle.Sizable,
                StartPosition = FormStartPosition.CenterParent,
                Prefix = "autokonteringdialog"
            };
            var dirtyRows = new KonteringUc(true);

            if (create)
            {
                var rows = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv);
                rule = dirtyRows.CreateRule(rows?.FirstOrDefault(), PersistentData.AfstemChosenAccount);
            }
            else
            {
                var rows = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv);
                if (rows.Count == 1)
                {
                    rule = HasAutoregel(rows[0]);
                }
            }

            // The form is sized from the control's own size plus the form margins before the
            // control is docked Fill. This way the dialog opens large enough for the control, and
            // the control then follows any resize of the form.
            form.Height = dirtyRows.Height + form.HeightMargin;
            form.Width = dirtyRows.Width + form.WidthMargin;
            dirtyRows.Dock = DockStyle.Fill;
            form.Controls.Add(dirtyRows);
            dirtyRows.BringToFront();
            dirtyRows.Focus();
            dirtyRows.DisplayRule(rule);
            form.ShowDialog();
        }

        private void AddAutoKonteringsRegel(object sender, EventArgs e)
        {
            HandleAutoKonteringsRegel(create: true);
        }

        private void RedigerAutoKonteringsRegel(object sender, EventArgs e)
        {
            HandleAutoKonteringsRegel(create: false);
        }

        /// <summary>
        /// Hands the grid and the whole bank transaction list, as base transactions, to
        /// OppositeFinder, which is left to find and mark the reversal pairs.
        /// </summary>
        void MarkTilbageFoerAction(object sender, EventArgs e)
        {
            if (!PersistentData.SelectedAndAllowed())
                return;

            OppositeFinder.DoOpposites(BankTransgv, PersistentData.BankTransactionList.ToList<BaseTransAction>());
        }
        /// <summary>
        /// Clears the reversed flag on the selected rows, then persists the list for the active
        /// user before refreshing the display. An IsTilbageFoert row in the selection cannot be
        /// ignored until this has cleared its flag.
        /// </summary>
        void StopTilbageFoerActionBt(object sender, EventArgs e)
        {
            if (!PersistentData.SelectedAndAllowed())
                return;

            foreach (var t in DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv))
            {
                if (t.IsTilbageFoert)
                    t.IsTilbageFoert = false;

            }
            PersistentData.BankTransactionList.UpdateBankTransactions(SystemData.Instance.ActiveUser, true);
            UpdateChosenBankRecordDisplayed();
        }

        #endregion
        #endregion
    }
}
