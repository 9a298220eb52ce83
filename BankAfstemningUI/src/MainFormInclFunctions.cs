/*
 * Lets the reconciliation form create kladdelinjer from selected bank or external transactions,
 * show the deviation between the selected sums, and reload data for the account focused in EAgv.
 * BogforLinjer, BogforGruppe, OmposterBogforLinjerExtern and AddKladdeLinDiff follow one pattern:
 * check the license, read the grid selection, ask for a comment through a dialog, then hand the
 * rows to TransferKladdelin and report through the status label or an error box.
 * UpdateCheckRemaining runs on every selection change and stores the signed deviation in
 * checkRemaining.Tag, which AddKladdeLinDiff later reads. UpdateAfstemData drives a reload:
 * UpdateAfstemAccount picks the chosen account and fetches its data, then background workers, grid
 * refreshes and the counters follow. Shared state lives in PersistentData and SystemData.Instance,
 * so the order of these calls matters.
 */
using BankAfstemning;
using BankAfstemning.BankafstemningEnum;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using BankAfstemningUI.BackgroundWorkers;
using BankAfstemningUI.Cache;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonsPanelControl;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Toolkit.Uwp.Notifications;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BankAfstemningUI.Properties;
using System.Windows.Forms;
using System.Security.Permissions;
using DevExpress.Data;
using BarItemVisibility = DevExpress.XtraBars.BarItemVisibility;

namespace BankAfstemningUI
{
    public partial class MainForm : RibbonForm
    {
        #region Kladdelin funktioner

        /// <summary>
        /// Only selected bank rows with KladdeLinId zero or negative are passed on. With retTekst
        /// the user can edit the text first, and cancelling that dialog aborts. The external
        /// account, and through it the linked bank account, comes from the first row's
        /// BankAccountId, so every selected row is sent against that one account. A true result
        /// from CreateKladdelin shows the success status, false shows the error status, and an
        /// exception opens an error box.
        /// </summary>
        private void BogforLinjer(bool retTekst)
        {
            if (!PersistentData.HasNormalLicense()) return;
            List<BankTransaction> bankTransList = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv).Where(bt => bt.KladdeLinId <= 0).ToList();

            if (bankTransList.Count == 0) return;

            // Typed as object because RetTekstDialog takes it by ref. Without retTekst the empty
            // string is what reaches CreateKladdelin.
            object commentToUse = string.Empty;

            bool dialogOk = true;

            if (retTekst)
                dialogOk = RetTekstDialog(ref commentToUse);

            if (!dialogOk) return;

            ExternalAccount externalAccount = PersistentData.BankAccountIdToExternalAccount(bankTransList[0].BankAccountId);
            // A missing KladdehovedId in the user settings becomes 0 here and in the methods
            // below.
            int kladdeHovedId = SystemData.Instance.UserSettings.KladdehovedId ?? 0;
            int type = SystemData.Instance.SystemSetting.NoteType;
            var linkedBankAccount = PersistentData.ExternalAccountToLinkedBankAccount(externalAccount);
            TransferKladdelin transferKladdelin = new TransferKladdelin(SystemData.Instance, externalAccount, linkedBankAccount);
            try
            {
                if (transferKladdelin.CreateKladdelin(bankTransList, kladdeHovedId, true, type, commentToUse.ToString(), true,
                    SystemData.Instance.UserSettings.DankladdelinIEn, SystemData.Instance.UserSettings.BankaccountFirst, SystemData.Instance.UserSettings.EkstraDataAsNote))
                {
                    TryShowBolig();
                    SetStatusLbl(Properties.Resources.MainForm_BogforLinjer_Kladdelinjer_overfort_til_kassekladde, true);
                }
                else
                {
                    SetStatusLbl(Properties.Resources.MainForm_KLaddelinoprettelseFejl, true);
                }
            }
            catch (Exception e)
            {
                PersistentData.ShowError(e.Message, true, Properties.Resources.MainForm_BogforLinjer_Fejl_ved_oprettelse_af_kladdelinjer);
            }
        }

        /// <summary>
        /// Item1 is true only when the dialog closes with OK. Item2 carries the dialog's Kommentar
        /// and Item3 its AdditionalComment. journalText and commentExt go straight to the
        /// GodkendDlg constructor, together with the active user's initials and the current time.
        /// </summary>
        private static Tuple<bool, string, string> GetComment(bool showAdd, string journalText, string commentExt)
        {
            GodkendDlg comment = new GodkendDlg(SystemData.Instance.ActiveUser.UserInit, DateTime.Now, journalText, commentExt, true, 3)
            {
                Text = Properties.Resources.MainForm_BogforLinjer_OmposteringsKommenter
            };
            // With showAdd the extra field appears, captioned with the Bogforingstekst resource.
            // Callers that pass false never use Item3.
            if (showAdd)
                comment.ShowAdditionalComment(true, Properties.Resources.MainForm_BogforLinjer_Bogforingstekst, 3);
            return new Tuple<bool, string, string>(comment.ShowDialog() == DialogResult.OK, comment.Kommentar, comment.AdditionalComment);
        }

        /// <summary>
        /// Works only when exactly one external row is selected; zero or several rows do nothing.
        /// The row's TransactionId goes to DoFinans together with BilagsAlias, the transAction flag
        /// and the comment text.
        /// </summary>
        private void BogforGruppe(bool transAction)
        {
            if (!PersistentData.HasNormalLicense()) return;
            var extList = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);
            if (extList.Count != 1) return;

            int trnId = extList[0].TransactionId;

            int kladdeHovedId = SystemData.Instance.UserSettings.KladdehovedId ?? 0;

            var comment = GetComment(false, "", "");

            if (!comment.Item1) return;
            try
            {
                new TransferKladdelin(SystemData.Instance).DoFinans(trnId, kladdeHovedId, SystemData.Instance.SystemSetting.BilagsAlias, transAction, comment.Item2);
                TryShowBolig();
                SetStatusLbl(Properties.Resources.MainForm_BogforLinjer_Kladdelinjer_overfort_til_kassekladde, true);
            }
            catch (Exception e)
            {
                PersistentData.ShowError(e.Message, true, Properties.Resources.MainForm_BogforLinjer_Fejl_ved_oprettelse_af_kladdelinjer);
            }

        }

        /// <summary>
        /// Sends every selected external row to CreateKladdelinWithComment. The account used is
        /// looked up in ExternalAfstemAccountList by the first row's ExternAccountId. When retTekst
        /// is set, the dialog's additional text (Item3) is passed along with the comment (Item2).
        /// </summary>
        private void OmposterBogforLinjerExtern(bool retTekst)
        {
            if (!PersistentData.HasNormalLicense()) return;
            List<ExternalTransaction> extList = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);
            if (extList.Count == 0) return;

            var comment = GetComment(retTekst, "", "");

            if (!comment.Item1) return;

            int bankAccountId = extList[0].ExternAccountId;
            ExternalAccount externalAccount = (ExternalAccount)PersistentData.ExternalAfstemAccountList.Find(ea => ea.AccountId == bankAccountId);

            int kladdeHovedId = SystemData.Instance.UserSettings.KladdehovedId ?? 0;

            try
            {
                new TransferKladdelin(SystemData.Instance, externalAccount).CreateKladdelinWithComment(extList, kladdeHovedId, comment.Item3, comment.Item2);
                TryShowBolig();
                SetStatusLbl(Properties.Resources.MainForm_BogforLinjer_Kladdelinjer_overfort_til_kassekladde, true);
            }
            catch (Exception e)
            {
                PersistentData.ShowError(e.Message, true, Properties.Resources.MainForm_BogforLinjer_Fejl_ved_oprettelse_af_kladdelinjer);
            }
        }
        #endregion






        /// <summary>
        /// Ribbon handler that builds the difference line from the first selected bank row.
        /// </summary>
        private void AddKladdeLinBankDiff(object sender, EventArgs e)
        {
            AddKladdeLinDiff(false);
        }
        /// <summary>
        /// Ribbon handler that builds the difference line from the first selected external row.
        /// </summary>
        private void AddKladdeLinDiff(object sender, EventArgs e)
        {
            AddKladdeLinDiff(true);
        }
        /// <summary>
        /// Posts one counter line that offsets the current deviation. Example: selected external
        /// rows sum to 1,000.00 and bank rows to 950.00, so the Tag holds 50.00 and the new line
        /// gets Amount -50.00. The text proposed in the dialog and the line's date come from the
        /// first row of the side picked by external. The line is posted against
        /// PersistentData.AfstemChosenAccount.
        /// </summary>
        private void AddKladdeLinDiff(bool external)
        {
            if (!PersistentData.HasNormalLicense()) return;
            // The cast needs a boxed decimal, which UpdateCheckRemaining stores there. A zero
            // deviation means nothing to offset.
            decimal diff = (decimal)checkRemaining.Tag;
            if (diff == 0) return;
            if (!GetSelectedTransactions(out var extlist, out var banklist))
                return;
            var comment = GetComment(true, external ? extlist[0].Text : banklist[0].Text, Properties.Resources.MainForm_BogforLinjer_DiffPostering);
            if (!comment.Item1) return;

            List<ExternalTransaction> diffList = new List<ExternalTransaction>();

            // If the dialog returns no additional text, the first row's text of the chosen side is
            // used instead.
            var diffTrans = new ExternalTransaction
            {
                Text = comment.Item3 ?? (external ? extlist[0].Text : banklist[0].Text),
                Amount = -diff,
                Date = external ? extlist[0].Date : banklist[0].Date
            };
            diffList.Add(diffTrans);

            int kladdeHovedId = SystemData.Instance.UserSettings.KladdehovedId ?? 0;

            try
            {
                new TransferKladdelin(SystemData.Instance, PersistentData.AfstemChosenAccount).CreateKladdelinWithComment(diffList, kladdeHovedId, comment.Item3, comment.Item2);
                TryShowBolig();
                SetStatusLbl(Properties.Resources.MainForm_BogforLinjer_Kladdelinjer_overfort_til_kassekladde, true);
            }
            catch (Exception e)
            {
                PersistentData.ShowError(e.Message, true, Properties.Resources.MainForm_BogforLinjer_Fejl_ved_oprettelse_af_kladdelinjer);
            }
        }

        /// <summary>
        /// Double-clicking a mapped bank row opens its finance posting. Any other row goes to PDF
        /// attachment instead.
        /// </summary>
        private void BankTransgv_DoubleClick(object sender, EventArgs e)
        {
            if (!DevExpressHelper.GetFocusedRowData<BankTransaction>(BankTransgv, out BankTransaction transaction)) return;
            if (transaction.IsMapped)
            {
                ShowFinansPost();
                return;
            }
            AttachPdfFile(sender, e);
        }

        private void ExternalTransgv_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            UpdateCheckRemaining();
        }

        private void BankTransgv_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            UpdateCheckRemaining();
        }

        private void HandleCount()
        {
            UpdateCheckRemaining();
        }
        /// <summary>
        /// Update Textlabel with remaining amount
        /// </summary>
        private void UpdateCheckRemaining()
        {
            checkRemaining.Tag = (decimal)0;

            try
            {
                //External transactions
                var extlist = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);
                if (extlist.Any())
                {
                    sumbogholdantal.Caption = extlist.Count + Resources.MainForm_UpdateCheckRemaining__post_er_;
                    // A null row in the external selection counts as 0 toward the sum.
                    sumboghold.Caption = extlist.Sum(et => et?.Amount ?? 0).ToString("n2", CultureInfo.CurrentUICulture);
                }
                else
                {
                    sumbogholdantal.Caption = "0";
                    sumboghold.Caption = 0.ToString("n2", CultureInfo.CurrentUICulture);
                }
                //Bank transactions
                var banklist = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv);
                if (banklist.Any())
                {
                    sumbankantallbl.Caption = banklist.Count + Resources.MainForm_UpdateCheckRemaining__post_er_;
                    sumbanklbl.Caption = banklist.Sum(bt => bt.Amount).ToString("n2", CultureInfo.CurrentUICulture);
                }
                else
                {
                    sumbankantallbl.Caption = Resources.MainForm_UpdateCheckRemaining__0_post_er_;
                    sumbanklbl.Caption = 0.ToString("n2", CultureInfo.CurrentUICulture);
                }
                if (extlist.Any() && banklist.Any())
                {
                    decimal bank = banklist.Sum(bt => bt.Amount);
                    decimal external = extlist.Sum(et => et.Amount);
                    // The Tag keeps the sign (external minus bank) while the label shows the
                    // absolute value. Example: external 200 and bank 250 store -50, and the label
                    // reads 50.00.
                    checkRemaining.Tag = external - bank;
                    checkRemaining.Text = string.Format(Resources.MainForm_UpdateCheckRemaining_Afvigelse___0_, Math.Abs(external - bank).ToString("n2", CultureInfo.CurrentUICulture));
                }
                else
                {
                    checkRemaining.Text = "";
                }
            }
            catch
            {
                checkRemaining.Text = "";
            }
        }

        /// <summary>
        /// Afstemmer valgte poster
        /// </summary>
        private void BtnAfstemningAfstem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Ignores the click when the item has no visible links, such as when the button is
            // hidden.
            if (e.Item.GetVisibleLinks().Count <= 0) return;
            MergeTransactions(SystemData.Instance.ActiveUser);
        }

        /// <summary>
        /// Fortryder afstemte poster
        /// </summary>
        private void BtnAfstemningFortrydAfstem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            UnmergeTransactions(UnmergeLevel.Group);
        }

        /// <summary>
        /// Autoafstemer transaktioner og bogfører hvis det har SHIFT/CTRL
        /// </summary>
        private void BtnAfstemningAutoAfstem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (e.Item.GetVisibleLinks().Count <= 0) return;

            // Ctrl auto-reconciles all accounts, otherwise only the chosen account. Shift
            // additionally books the auto lines for the same scope, so Ctrl+Shift runs
            // AutoMergeAllAccount followed by AutoBogforAutoLinjerAllAccount.
            if (ModifierKeys.HasFlag(Keys.Control))
            {
                AutoMergeAllAccount();
                if (ModifierKeys.HasFlag(Keys.Shift))
                    AutoBogforAutoLinjerAllAccount();
            }
            else
            {
                AutoMergeChosenAccount();
                if (ModifierKeys.HasFlag(Keys.Shift))
                    BogforAutoLinjer();
            }
        }

        /// <summary>
        /// Komponerer valgte transaktioner til en SE postering
        /// </summary>
        private void BtnAfstemningOpretKladdelinje_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            BogforLinjer(false);
        }

        /// <summary>
        /// A null account falls back to the first listed account, or keeps the previous choice when
        /// the list is empty. A given account whose AccountId is not in ExternalAfstemAccountList
        /// is replaced by the list's first entry.
        /// </summary>
        private void SetAfstemtChosenAccount(ExternalAccount account)
        {
            if (account == null)
            {
                if (PersistentData.ExternalAfstemAccountList.Count > 0)
                    PersistentData.AfstemChosenAccount = PersistentData.ExternalAfstemAccountList.FirstOrDefault();
            }
            else
            {
                PersistentData.AfstemChosenAccount = PersistentData.ExternalAfstemAccountList.TrueForAll(ea => ea.AccountId != account.AccountId) ? PersistentData.ExternalAfstemAccountList[0] : account;
            }
        }

        /// <summary>
        /// Dates are set before anything else. With updateList the account list is first rematched
        /// for the active user, then handled and rebound with selectedAccountId as the row to
        /// select.
        /// </summary>
        private void UpdateAccountListAfstem(int selectedAccountId, bool updateList = false)
        {
            SetDates();
            if (updateList)
                PersistentData.ExternalAfstemAccountList.GetMatchedExternalAccounts(SystemData.Instance.ActiveUser, SystemData.Instance.SystemSetting.AdressFunctions,
                    PersistentData.GetCalcMethodParams());
            HandleExternalAfstemAccountList();
            SetAccountDataSource(selectedAccountId);
        }

        /// <summary>
        /// Returns null when no row is focused in EAgv or the focused account has no
        /// LinkedAccountId above 0.
        /// </summary>
        private BankAccount GetSelectedEAgvBankAccount()
        {
            if (DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out var extAccountSelected))
            {
                if (extAccountSelected.LinkedAccountId > 0)
                {
                    return PersistentData.ExternalAccountToLinkedBankAccount(extAccountSelected);
                }
            }
            return null;
        }

        /// <summary>
        /// Leaves the buttons untouched when nothing is focused or the account has no linked bank
        /// account. isInternalManual requires a manual account with ImportType 15.
        /// </summary>
        private void HandleButtons()
        {
            if (!DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out var extAccountSelected)) return;
            if (!(extAccountSelected.LinkedAccountId > 0)) return;
            bool isManual = false, isInternalManual = false;

            var linkedAccount = PersistentData.ExternalAccountToLinkedBankAccount(extAccountSelected);
            if (linkedAccount != null)
            {
                isManual = linkedAccount.IsManual;
                isInternalManual = linkedAccount.ImportType == 15 && isManual;
            }

            banktranslistgc.Text = Resources.MainForm_HandleButtons_Banktransaktioner;
            if (isInternalManual)
            {
                // For that case the grid title names the import source, with FinselskabNr and Art
                // in parentheses when AccountImport is set.
                banktranslistgc.Text = linkedAccount.AccountImport != null ?
                    Resources.MainForm_TransferredFromBririZa + " ( " + linkedAccount.AccountImport.FinselskabNr + "- " + linkedAccount.AccountImport.Art + " )" :
                    Resources.MainForm_TransferredFromBririZa;
            }

            HandleReadonlyButtons(isManual, isInternalManual, extAccountSelected.ReconciliationType == ReconType.Extern);
        }
        /// <summary>
        /// Readonly users keep the buttons as they are. Manual accounts show the file import button
        /// and hide bank update and SmartFetchChk. Other accounts show bank update, and
        /// SmartFetchChk follows the SmartFetch system setting. importbtn is shown only for
        /// ReconType.Extern accounts.
        /// </summary>
        private void HandleReadonlyButtons(bool ismanual, bool isInternalManual, bool isExternal)
        {
            if (SystemData.Instance.ActiveUser.IsReadonly) return;
            importbankfilbtn.Visibility = ismanual ? BarItemVisibility.Always : BarItemVisibility.Never;
            importbtn.Visibility = isExternal ? BarItemVisibility.Always : BarItemVisibility.Never;
            bankopdaterbtn.Visibility = ismanual ? BarItemVisibility.Never : BarItemVisibility.Always;
            var smartFetchVis = SystemData.Instance.SystemSetting.SmartFetch ?
                BarItemVisibility.Always : BarItemVisibility.Never;
            SmartFetchChk.Visibility = ismanual ? BarItemVisibility.Never : smartFetchVis;

            //Reset shortcuts
            importbankfilbtn.ItemShortcut = null;
            bankopdaterbtn.ItemShortcut = null;
            if (ismanual)
            {
                if (isInternalManual)
                {
                    importbankfilbtn.Caption = Resources.MainForm_HandleButtons_Hent_fra_konto;
                    importbankfilbtn.SuperTip = PersistentData.CreateSuperToolTip(Resources.MainForm_HandleButtons_Hent_fra_konto, Resources.MainForm_HandleButtons_Hent_fra_konto);
                }
                else
                {
                    importbankfilbtn.Caption = Resources.MainForm_HandleButtons_Indlaes_fra_fil;
                    importbankfilbtn.SuperTip = PersistentData.CreateSuperToolTip(Resources.MainForm_HandleReadonlyButtons_Indlaes_fil, Resources.MainForm_HandleReadonlyButtons_Indlaeser_filindhold_fra_en_fil);
                }
                importbankfilbtn.ItemShortcut = new DevExpress.XtraBars.BarShortcut(Keys.F7);

            }
            else
                bankopdaterbtn.ItemShortcut = new DevExpress.XtraBars.BarShortcut(Keys.F7);
        }

        /// <summary>
        /// Opdaterer data for konto med evt fetch fra Api
        /// </summary>
        /// <param name="doFetch">Skal data også fetches (Shift i kombinatio)</param>
        private void UpdateAfstemData(bool doFetch)
        {
            // The Begin/End grid updates and StartWorking/StopWorking are paired in the finally
            // block. This also covers the early return taken when UpdateAfstemAccount finds no
            // chosen account.
            StartWorking();
            BeginUpdateBankGrid();
            BeginUpdateExternalGrid();
            try
            {
                if (DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out var externAccount))
                {
                    if (UpdateAfstemAccount(doFetch, externAccount))
                        return;
                }
                else
                {
                    // With no focused account the labels and transaction lists are emptied before
                    // the workers run.
                    ResetAfstemtData();
                }

                StartBackGroundWorkBank();
                StartBackGroundWorkExternal();

                // With the Attune experiment active, the top buttons depend on a transaction
                // count. Otherwise they are all enabled.
                if (ExperimentalFeatures.Instance.IsExperimentalTypeActive(Experimental.Attune))
                    AttuneHandleTopButtons();
                else
                    SetAllExternalGcButtons(true);

                ExternalTransgv.RefreshData();
                BankTransgv.RefreshData();
                EAgv.RefreshData();

                ClearSelected();
                // Recomputes the selection sums and the deviation after the grids are refreshed
                // and selections may have been cleared.
                HandleCount();
            }
            finally
            {
                EndUpdateBankGrid();
                EndUpdateExternalGrid();
                StopWorking();
            }
        }

        private void ClearSelected()
        {
            // Selections are cleared only when the IngenValgte user setting is on.
            if (!SystemData.Instance.UserSettings.IngenValgte) return;
            ExternalTransgv.ClearSelection();
            Matchgv.ClearSelection();
            BankTransgv.ClearSelection();
        }

        private void AttuneHandleTopButtons()
        {
            try
            {
                // Without a chosen account every external button is disabled. Otherwise a count
                // job for the account, its linked bank account and the date range decides them.
                if (PersistentData.AfstemChosenAccount == null)
                {
                    SetAllExternalGcButtons(false);
                    return;
                }
                var countData = new CountWorkerData
                {
                    WorkExternalAccountList = PersistentData.ExternalAfstemAccountList,
                    WorkBankAccountId = PersistentData.AfstemChosenAccount.LinkedAccountId,
                    WorkExternalAccount = PersistentData.AfstemChosenAccount,
                    FromDate = PersistentData.AfstemFromDate,
                    ToDate = PersistentData.AfstemToDate
                };
                PersistentData.BackGroundWorkerHandler.CountWork.CountTransactionTypes(countData);
            }
            catch
            {
                // If starting the count fails, all buttons are enabled instead.
                SetAllExternalGcButtons(true);
            }
        }

        private void ResetAfstemtData()
        {
            // Nothing is reset while ExternalTransactionList is null. BankTransactionList is
            // null-checked separately.
            if (PersistentData.ExternalTransactionList == null) return;
            accounttitlelbl.Text = Resources.MainForm_UpdateAfstemData_Du_har_ikke_valgt_en_konto;
            primolbl.Text = "";
            primotextlbl.Text = "";
            Ultimolbl.Text = "";
            Ultimotxtlbl.Text = "";
            primolblbank.Text = "";
            primotextbanklbl.Text = "";
            Ultimobanklbl.Text = "";
            Ultimotxtbanklbl.Text = "";

            PersistentData.ExternalTransactionList.Clear();
            PersistentData.BankTransactionList?.Clear();
            SetExternalTransDataSource(true);
            SetBankTransDataSource(true);
        }

        /// <summary>
        /// Returns true when no account could be chosen, which tells UpdateAfstemData to stop.
        /// Otherwise it updates the buttons, sets the account, labels it and loads fetch, primo and
        /// transaction data in that order.
        /// </summary>
        private bool UpdateAfstemAccount(bool doFetch, ExternalAccount account)
        {
            // Moves focus to the next row and back unless the focused row is the last visible one,
            // leaving focus on the same row.
            if (!EAgv.IsLastVisibleRow)
            {
                EAgv.MoveNext();
                EAgv.MovePrev();
            }
            HandleButtons();
            SetAfstemtChosenAccount(account);
            if (PersistentData.AfstemChosenAccount == null)
                return true;
            SetAccountLabel();
            DoFetchNewData(doFetch);
            FetchPrimo();
            FetchTransactionData();
            ShowOtherTransactions();
            UpdateTransactionLists();
            ShowFormerTransactionButtons();
            // When former transactions are not always shown, the flag is turned off, and the first
            // header button's state is checked only if CheckGamlePoster is set. When they are
            // always shown, the flag is turned on, the button is checked every time and the report
            // page is refreshed.
            if (!SystemData.Instance.SystemSetting.VisAltidTidligerePoster)
            {
                PersistentData.ShowFormerTransactions = false;
                if (SystemData.Instance.SystemSetting.CheckGamlePoster)
                    ((GroupBoxButton)banktranslistgc.CustomHeaderButtons[0]).Enabled = PersistentData.HasBankAccountOldTransactions(PersistentData.AfstemChosenAccount, PersistentData.AfstemFromDate);
            }
            else
            {
                PersistentData.ShowFormerTransactions = true;
                ((GroupBoxButton)banktranslistgc.CustomHeaderButtons[0]).Enabled = PersistentData.HasBankAccountOldTransactions(PersistentData.AfstemChosenAccount, PersistentData.AfstemFromDate);
                PersistentData.ReportPage.RefreshReportData();
            }

            return false;
        }
    }
}
