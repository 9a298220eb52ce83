/*
 * Row styling, row filtering and print adjustment for the bank and external grids, plus ribbon and
 * label handlers that read and update the shared PersistentData state. The bank-transaction style
 * handler colours a row by its mapping state, ignore flag or reversal flag, and then lets a date
 * rule override that colour. The external-account filter hides attuned accounts unless
 * PersistentData says to show them. The approval buttons pass a GodkendelseType and either the
 * report account list or the afstem account list to GodkendPossibles or
 * GodkendPossiblesFromAfstem.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using BankAfstemningUI.UiHelper;

namespace BankAfstemningUI
{
    public partial class MainForm : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        void BankTransgv_BeforePrintRow(object sender, DevExpress.XtraGrid.Views.Printing.CancelPrintRowEventArgs e)
        {
            // Rows whose data cannot be read as a BankTransaction are printed unchanged.
            if (!DevExpressHelper.GetRowData<BankTransaction>(BankTransgv, e.RowHandle, out var bankTrans))
            {
                return;
            }

            if (bankTrans.HiddenSort == 0)
            {
                return;
            }

            // The row's Date is moved back by HiddenSort days before printing, so a Date of the
            // 10th with HiddenSort 2 prints as the 8th.
            bankTrans.Date = bankTrans.Date.AddDays(-bankTrans.HiddenSort);
        }

        private void BankTransgv_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            if (sender is not DevExpress.XtraGrid.Views.Grid.GridView view)
            {
                return;
            }

            if (view.GetRow(e.RowHandle) is not BankTransaction activeTrans)
            {
                return;
            }

            // Whether the row is selected is passed on, so DrawTransactionCells can paint selected
            // rows differently.
            var isMarked = view.GetSelectedRows().Contains(e.RowHandle);
            // Precedence is mapped, then ignored, then reversed, so a mapped row that is also
            // ignored gets the mapped colours.
            if (activeTrans.IsMapped)
            {
                // An External mapping is coloured MappedColor only when it has linked transaction
                // ids, and WrongMapped otherwise. Internal always gets WrongMapped. Any other
                // MappingType leaves the row unstyled.
                switch (activeTrans.MappingType)
                {
                    case MappedType.External:
                        DrawTransactionCells(e, activeTrans.IsMapped, activeTrans.LinkedTransactionIds.Any() ? ColorHelper.MappedColor : ColorHelper.WrongMapped, isMarked);
                        break;
                    case MappedType.Internal:
                        DrawTransactionCells(e, activeTrans.IsMapped, ColorHelper.WrongMapped, isMarked);
                        break;
                }
            }
            else if (activeTrans.Ignore)
            {
                DrawTransactionCells(e, activeTrans.Ignore, ColorHelper.IgnoreColor, isMarked);
            }
            else if (activeTrans.IsTilbageFoert)
            {
                DrawTransactionCells(e, activeTrans.IsTilbageFoert, ColorHelper.TilbagefortColor, isMarked);
            }

            // This check runs after the colouring above, so any row dated before AfstemFromDate
            // ends up with the date colours whatever its mapping state.
            if (activeTrans.Date < PersistentData.AfstemFromDate)
            {
                e.Appearance.BackColor = ColorHelper.AfstemFromDateBackgroundColor;
                e.Appearance.ForeColor = ColorHelper.AfstemFromDateForegroundColor;
            }
        }

        void EAgv_CustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
            // When the setting to show afstemte accounts is on, the grid's default filtering is
            // left alone.
            if (PersistentData.ShowAfstemteAccounts)
            {
                return;
            }

            if (sender is not DevExpress.XtraGrid.Views.Grid.GridView view)
            {
                return;
            }

            // Rows already hidden by the grid's own filter stay hidden; this handler can only hide
            // more rows.
            if (!e.Visible)
            {
                return;
            }

            var ea = (ExternalAccount)view.DataController.GetListSourceRow(e.ListSourceRow);
            e.Visible = !ea.IsAttuned;
            // Setting Handled makes the grid use this Visible value instead of its own result.
            e.Handled = true;
        }

        void SpacePanelsEqually(bool reconPage)
        {
            if (reconPage)
            {
                // Each of the two panels gets a third of the group width, so a width of 900 gives
                // 300 each and the rest is left to the remaining panel.
                afstemaccountgc.Width = afstemgroupcontrol.Width / 3;
                banktranslistgc.Width = afstemgroupcontrol.Width / 3;
            }
            else
            {
                PersistentData.ReportPage.SpacePanelsEqually();
            }
        }

        void fromDate_EditValueChanged(object sender, EventArgs e)
        {
            // Date changes are ignored while FirstTime is set.
            if (PersistentData.FirstTime)
            {
                return;
            }

            if (SystemData.Instance.UserSettings.AutoOnDateChanged)
            {
                // Attuned state is recomputed with the currently selected date range only when the
                // user setting asks for it.
                UpdateAttuned(PersistentData.ExternalAfstemAccountList, GetSelectedFromDate(), GetSelectedToDate(), false);
            }
        }

        void showreportfromAfstemBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (PersistentData.AfstemChosenAccount == null)
            {
                return;
            }

            // The chosen account is approved first. The report page is opened only if the same
            // AccountId then exists in the report list.
            GodkendtFraAfstem(GodkendelseType.Godkendt, default, PersistentData.ReportPage.HasReportDateChanged(), true);

            var externalAccount = PersistentData.ReportExternalAccountList.Find(a => a.AccountId == PersistentData.AfstemChosenAccount.AccountId);
            if (externalAccount is null)
            {
                return;
            }

            HandleExternalRapAfstemAccount(externalAccount);
            JustShowPage(PersistentData.Pages.Report);
            // SelectedAccountId is set after the page is shown.
            PersistentData.ReportPage.SelectedAccountId = externalAccount.AccountId;
        }

        void barButtonItem49_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //Godkend all
            GodkendPossibles(GodkendelseType.GodkendtUkontrolleret, PersistentData.ReportExternalAccountList);
        }

        void barButtonItem50_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //Godkend liste, hvis muligt
            GodkendPossibles(GodkendelseType.Godkendt, PersistentData.ReportExternalAccountList);
        }

        void barButtonItem51_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //Godkend all i afstem
            GodkendPossiblesFromAfstem(GodkendelseType.GodkendtUkontrolleret, PersistentData.ExternalAfstemAccountList);
        }

        void barButtonItem52_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Same as the previous handler, but with type Godkendt instead of
            // GodkendtUkontrolleret.
            GodkendPossiblesFromAfstem(GodkendelseType.Godkendt, PersistentData.ExternalAfstemAccountList);
        }

        void afstemgroupcontrol_CustomButtonClick(object sender, DevExpress.XtraBars.Docking2010.BaseButtonEventArgs e)
        {
            SpacePanelsEqually(true);
        }

        void ShowBankUrl(ExternalAccount afstemChosenAccount)
        {
            var bankNetsUrl = afstemChosenAccount.GetBankUrl();
            // Nothing is launched for an empty or whitespace URL. Otherwise Process.Start opens
            // the string through the shell.
            if (!string.IsNullOrWhiteSpace(bankNetsUrl))
            {
                System.Diagnostics.Process.Start(bankNetsUrl);
            }
        }

        void UltimoBankLabel_DoubleClick(object sender, EventArgs e)
        {
            if (PersistentData.AfstemChosenAccount == null)
            {
                return;
            }

            ShowBankUrl(PersistentData.AfstemChosenAccount);
        }

        void lastInfoMessagesLabel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Shows the accumulated info messages with a single OK button.
            Components.InfoMessageUc.ShowInfoDialogExt(Properties.Resources.MainForm_LatestMessages, PersistentData.AccInfoMessageGroupList.GetInfoMessages(), MessageBoxButtons.OK, null, false);
        }

        void lastInfoMessagesLabel_ItemDoubleClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // A double click clears the accumulated messages.
            PersistentData.ResetAccInfoMessage();
        }

        void importbtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Clicks on a button that has no visible links are ignored.
            if (e.Item.GetVisibleLinks().Count <= 0)
            {
                return;
            }

            if (!DevExpressHelper.GetFocusedRowData(EAgv, out ExternalAccount externalAccount))
            {
                return;
            }
            // Import runs only for a focused account whose LinkedAccountId is greater than zero.
            if (!(externalAccount.LinkedAccountId > 0))
            {
                return;
            }

            ImportExternalTransaction(externalAccount);
        }

        void ExternalTransgv_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            if (sender is not DevExpress.XtraGrid.Views.Grid.GridView view)
            {
                return;
            }

            if (view.GetRow(e.RowHandle) is not ExternalTransaction activeTrans)
            {
                return;
            }

            // External transactions get only the date rule, not the mapping colours.
            if (activeTrans.Date < PersistentData.AfstemFromDate)
            {
                e.Appearance.BackColor = ColorHelper.AfstemFromDateBackgroundColor;
                e.Appearance.ForeColor = ColorHelper.AfstemFromDateForegroundColor;
            }
        }

        void workingpp_Click(object sender, EventArgs e)
        {
            DoCancelNextMatch();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit dispose, and only if the container was
            // created. Base disposal always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
