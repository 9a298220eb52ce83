using System.Drawing;
using System.Linq;
using BankAfstemning;
using BankAfstemning.Utility;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Properties;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace BankAfstemningUI
{
    partial class MainForm
    {
        #region --- Delt og Gendelt ---

        private void ShowOtherTransactions()
        {
            if (PersistentData.ShowAfstemteTransactions || PersistentData.ShowSkalIkkeAfstemmesTransactions || PersistentData.ShowTilbageForteTransactions)
            {
                PersistentData.BankTransactionList.ToggleTransactions(PersistentData.AfstemChosenAccount.LinkedAccountId ?? 0, PersistentData.ShowAfstemteTransactions,
                    PersistentData.ShowSkalIkkeAfstemmesTransactions, PersistentData.ShowTilbageForteTransactions, GetSelectedFromDate(), GetSelectedToDate());

                PersistentData.ExternalTransactionList.ToggleTransactions(PersistentData.AfstemChosenAccount.AccountId, PersistentData.ShowAfstemteTransactions,
                    PersistentData.ShowSkalIkkeAfstemmesTransactions, PersistentData.ShowTilbageForteTransactions, GetSelectedFromDate(), GetSelectedToDate(), PersistentData.AfstemChosenAccount.BenytValuta, PersistentData.AfstemChosenAccount.ExternalTableName, PersistentData.AfstemChosenAccount.ExternalLinkTableName);
            }

            if (!PersistentData.ShowDupleTransactions)
                return;
            PersistentData.BankTransactionList.LoadDubletPoster(PersistentData.AfstemChosenAccount.LinkedAccountId ?? 0, PersistentData.AfstemFromDate, PersistentData.AfstemToDate);
        }

        #endregion

        #region --- DataOpdatering ---

        private void DoFetchNewData(bool doFetch)
        {
            var sameDateRange = (PersistentData.AfstemFromDate == GetSelectedFromDate()) &&
                                (PersistentData.AfstemToDate == GetSelectedToDate());
            if (!doFetch && sameDateRange)
                return;

            SetDates();
            if (PersistentData.ExternalTransactionList == null)
                PersistentData.ExternalTransactionList = new ExternalTransactionList(SystemData.Instance.ValdafenDb, PersistentData.AfstemChosenAccount.AccountId, GetSelectedFromDate(), GetSelectedToDate(), PersistentData.AfstemChosenAccount.BenytValuta, false, PersistentData.AfstemChosenAccount.ExternalTableName, PersistentData.AfstemChosenAccount.ExternalLinkTableName);
            PersistentData.ExternalTransactionList.GetExternalTransactions(PersistentData.AfstemChosenAccount.AccountId, PersistentData.AfstemFromDate, PersistentData.AfstemToDate, PersistentData.AfstemChosenAccount.BenytValuta, PersistentData.AfstemChosenAccount.ExternalTableName, PersistentData.AfstemChosenAccount.ExternalLinkTableName);
            if (PersistentData.BankTransactionList == null)
                PersistentData.EnsureBankTransactionList(GetSelectedFromDate(), GetSelectedToDate());
            else
                PersistentData.BankTransactionList.GetUnMappedBankTransactions(PersistentData.AfstemChosenAccount.LinkedAccountId ?? 0, PersistentData.AfstemFromDate, PersistentData.AfstemToDate);
        }

        private void UpdateData(UiHelper.UpdateBehavior updateBehavior)
        {
            if (pagestc.SelectedTabPage == afstemtp)
            {
                var editRow = -1;
                var editRowBank = -1;
                if (updateBehavior.KeepPosition)
                {
                    editRow = UiHelper.DevExpressHelper.GetBookMark(ExternalTransgv);
                    editRowBank = UiHelper.DevExpressHelper.GetBookMark(BankTransgv);
                }
                try
                {
                    UpdateAfstemData(updateBehavior.FetchData);
                }
                finally
                {
                    UiHelper.DevExpressHelper.GotoBookMark(ExternalTransgv, editRow);
                    UiHelper.DevExpressHelper.GotoBookMark(BankTransgv, editRowBank);
                }
            }
            else
                UpdateRapportData();
        }

        private void ClearData()
        {
            PersistentData.BankTransactionList?.Clear();
            PersistentData.ExternalTransactionList?.Clear();
            ExternalTransgv.RefreshData();
            BankTransgv.RefreshData();
        }

        #endregion

        #region --- Data navigering ---

        private void UpdateRapportData()
        {
            if (pagestc.SelectedTabPage != afstemraptp)
                return;
            PersistentData.ReportPage.UpdateRapportDates();
            PersistentData.ReportPage.ShowReport();
        }

        private void EAgv_DoubleClick(object sender, System.EventArgs e)
        {
            UpdateData(new UiHelper.UpdateBehavior());
        }

        #endregion

        #region --- Info og akvisitioner til bogføring ---

        private void FetchPrimoBririZa()
        {
            var primo = FinansSum.FetchPrimoSaldoStatuskonto(SystemData.Instance.ValdafenDb.Connectionstring, PersistentData.AfstemChosenAccount.FinSelskabNr ?? 0, PersistentData.AfstemChosenAccount.Art, PersistentData.AfstemFromDate, PersistentData.AfstemChosenAccount.BenytValuta, PersistentData.AfstemChosenAccount.ExternalTableName);
            primolbl.Text = primo.ToString("#,##0.00");
            primolbl.Tag = primo;
            primotextlbl.Text = string.Format(Resources.MainForm_FetchPrimo_Primosaldo_for_konto_pr___0_, PersistentData.AfstemFromDate.ToShortDateString());
            var ultimo = FinansSum.FetchUltimoSaldoStatuskonto(SystemData.Instance.ValdafenDb.Connectionstring, PersistentData.AfstemChosenAccount.FinSelskabNr ?? 0, PersistentData.AfstemChosenAccount.Art, PersistentData.AfstemToDate, PersistentData.AfstemChosenAccount.BenytValuta, PersistentData.AfstemChosenAccount.ExternalTableName);

            Ultimolbl.Text = ultimo.ToString("#,##0.00");
            Ultimotxtlbl.Text = string.Format(Resources.MainForm_FetchPrimo_Ultimo_for_konto_pr___0_, PersistentData.AfstemToDate.ToShortDateString());
            Ultimolbl.Tag = ultimo;
            var primobank = new BankAccountList().GePrimoBank(SystemData.Instance.ValdafenDb, PersistentData.AfstemChosenAccount.LinkedAccountId ?? 0, PersistentData.AfstemFromDate, SystemData.Instance.SystemSetting.BenytKontoSaldo, SystemData.Instance.SystemSetting.KorrigerForReserveredePoster);
            var ultimobank = new BankAccountList().GetUltimoBank(SystemData.Instance.ValdafenDb, PersistentData.AfstemChosenAccount.LinkedAccountId ?? 0, primobank, PersistentData.AfstemFromDate, PersistentData.AfstemToDate);

            primolblbank.Text = primobank.ToString("#,##0.00");
            primolblbank.Tag = primobank;
            primotextbanklbl.Text = string.Format(Resources.MainForm_FetchPrimo_Primosaldo_for_bank_pr___0_, PersistentData.AfstemFromDate.ToShortDateString());

            Ultimobanklbl.Text = ultimobank.ToString("#,##0.00");
            Ultimobanklbl.Tag = ultimobank;
            Ultimotxtbanklbl.Text = string.Format(Resources.MainForm_FetchPrimo_Ultimo_for_bank_pr___0_, PersistentData.AfstemToDate.ToShortDateString());

            if (primo != primobank)
            {
                statusboghold.Caption = string.Format(Resources.MainForm_FetchPrimo_Primo_difference__0_N_, primo - primobank);
                primolbl.ForeColor = UiHelper.ColorHelper.AlertColor;
                primolblbank.ForeColor = UiHelper.ColorHelper.AlertColor;
                SetStatusLbl(Resources.MainForm_FetchPrimo_Bemark__Primosaldo_for_bogholderi_og_bank_stemmer_ikke, true);
            }
            else
            {
                statusboghold.Caption = "";

                primolbl.ForeColor = UiHelper.ColorHelper.NormalColor;
                primolblbank.ForeColor = UiHelper.ColorHelper.NormalColor;
            }
            if (ultimo != ultimobank)
            {
                ultimoboghold.Caption = string.Format(Resources.MainForm_FetchUltimo_difference, ultimo - ultimobank);
                Ultimolbl.ForeColor = UiHelper.ColorHelper.AlertColor;
                Ultimobanklbl.ForeColor = UiHelper.ColorHelper.AlertColor;
            }
            else
            {
                ultimoboghold.Caption = "";

                Ultimolbl.ForeColor = UiHelper.ColorHelper.NormalColor;
                Ultimobanklbl.ForeColor = UiHelper.ColorHelper.NormalColor;
            }
        }

        private void FetchPrimo()
        {
            FetchPrimoBririZa();
        }

        #endregion

        #region --- Udskrifter ---

        private void NavigateToAfstemRapport(bool changePage = true, System.DateTime? from = null, System.DateTime? to = null)
        {
            PersistentData.ReportPage.NavigateToAfstemRapport(changePage, from, to);

            if (changePage)
            {
                JustShowPage(PersistentData.Pages.Report);
                ShowRibbon();
            }
        }

        #endregion

        #region --- Transaktionscolor ---

        /// <summary>
        /// Koloriserer rækken i GridView (til data event)
        /// </summary>
        /// <param name="e"></param>
        /// <param name="doColor">Hvis sand overføres der farve til baggrund og forgrund. Ellers bruges grid ens farver som almindelig.</param>
        /// <param name="color">De farve der skal sendes med til ColorizeCell</param>
        /// <param name="isSelected">Hvis sand er rækken valgt i grid.</param>
        private void DrawTransactionCells(RowCellCustomDrawEventArgs e, bool doColor, Color color, bool isSelected)
        {
            ColorizeCell(e.Appearance, doColor, color, isSelected);
        }

        private void DrawTransactionCells(RowCellStyleEventArgs e, bool doColor, Color color, bool isSelected)
        {
            ColorizeCell(e.Appearance, doColor, color, isSelected);
        }

        /// <summary>
        /// Koloriserer den udvalgte række (Til udskrift)
        /// </summary>
        /// <param name="rowHandle">Den udskrevne rækkes index</param>
        /// <param name="appearanceObject">Udskriftens udseendeobjekt for rækken</param>
        private void ColorizeCell(int rowHandle, object appearanceObject)
        {
            BankAfstemning.Models.BankTransaction transaction;
            if (rowHandle < 0 || rowHandle % 2 == 0 || !UiHelper.DevExpressHelper.GetRowData<BankAfstemning.Models.BankTransaction>(BankTransgv, rowHandle, out transaction))
                return;

            if (transaction.IsMapped)
                DrawPrintCellColor(appearanceObject, UiHelper.ColorHelper.MappedColor);
            else if (transaction.Ignore)
                DrawPrintCellColor(appearanceObject, UiHelper.ColorHelper.IgnoreColor);
            else if (transaction.IsTilbageFoert)
                DrawPrintCellColor(appearanceObject, UiHelper.ColorHelper.TilbagefortColor);
        }

        private void ColorizeCell(AppearanceObject appearance, bool doColor, Color color, bool isSelected)
        {
            if (!doColor)
                return;
            // ReSharper disable once PossibleNullReferenceException
            appearance.BackColor = UiHelper.ColorHelper.OffsetBackColor(isSelected, color);
            appearance.ForeColor = UiHelper.ColorHelper.OffsetColor;
        }

        #endregion

        #region --- Rapport og afstemning ---

        private void ShowSelectedRap(bool checkpage = true)
        {
            if (!PersistentData.ReportPage.HasSelectedRow)
                return;
            PersistentData.ReportPage.HandleRapButtons(false);
            StartWorking();
            try
            {
                if (checkpage)
                    UpdateRapportData();
                else
                    PersistentData.ReportPage.ShowReport();
            }
            finally
            {
                StopWorking();
                PersistentData.ReportPage.HandleRapButtons(true);
            }
        }

        private int CreateNote(BankAfstemning.Models.ExternalAccount externalAccount, int noteType, BankAfstemning.Models.ApproveLevel approveLevel, string comment, System.DateTime endDate)
        {
            var id = 0;
            if (SystemData.Instance.SystemSetting.LikvidNoteType <= 0)
                return id;
            if (externalAccount == null)
                return id;
            id = PersistentData.ReportPage.CreateNote(externalAccount, noteType, comment);
            if (approveLevel != BankAfstemning.Models.ApproveLevel.None)
            {
                ApproveBankId(externalAccount, true, endDate, approveLevel);
                PersistentData.ReportPage.RefreshRapAccounts(externalAccount.AccountId, false, true);
                SetStatusLbl(Resources.MainForm_CreateNote_Afstemmelse_godkendt__note_importeret_til_likvidkonto, true);
            }
            else
                SetStatusLbl(Resources.MainForm_CreateNote_Note_importeret_til_likvidkonto, true);
            return id;
        }

        private void CreateBogforing(BankAfstemning.Models.ExternalAccount account, BankAfstemning.Models.ApproveLevel approveLevel)
        {
            Utility.BookKeeping.CreateBogforing(CreateNote(account, SystemData.Instance.SystemSetting.LikvidNoteType,
                approveLevel,
                string.Format(Resources.MainForm_barButtonItem10_ItemClick_Bankafstemningrapport_pr___0_, PersistentData.ReportToDate.ToShortDateString()), PersistentData.ReportToDate));
        }

        private void ApproveReportWithoutNote(BankAfstemning.Models.ExternalAccount externalAccount, System.DateTime endDate, BankAfstemning.Models.ApproveLevel approveLevel)
        {
            ApproveBankId(externalAccount, false, endDate, approveLevel);
            SetStatusLbl(Resources.MainForm_CreateNote_Afstemmelse_godkendt__udennote_importeret_til_likvidkonto, true);
        }

        private void ApproveBankId(BankAfstemning.Models.ExternalAccount externalAccount, bool withReport, System.DateTime endDate, BankAfstemning.Models.ApproveLevel approveLevel)
        {
            if (externalAccount?.LinkedAccountId == null)
                return;
            if (!BankAfstemning.Models.BankAccount.ApproveBankId(externalAccount, endDate, approveLevel))
                return;
            if (PersistentData.ReportExternalAccountList.Find(c => c.AccountId == externalAccount.AccountId) != null)
            {
                PersistentData.SetAfstemt(externalAccount, externalAccount.TilDato, externalAccount.AfstemtAf);
                PersistentData.SetGodKendt(externalAccount, externalAccount.Godkendt, externalAccount.GodkendtAf);
            }

            if (!SystemData.Instance.SystemSetting.AcceptReconUpdate)
                return;

            decimal saldoBogforing, saldoBank;
            if (SystemData.Instance.SystemSetting.AcceptText.Contains("{sb}"))
            {
                if (PersistentData.Rapportdata != null && withReport)
                {
                    var line = PersistentData.Rapportdata.Find((r) => r.HiddenSort == 2);
                    saldoBank = line?.Saldo ?? 0m;
                }
                else
                    saldoBank = new BankAccountList().GePrimoBank(SystemData.Instance.ValdafenDb, externalAccount.LinkedAccountId ?? 0, endDate.AddDays(1), SystemData.Instance.SystemSetting.BenytKontoSaldo, SystemData.Instance.SystemSetting.KorrigerForReserveredePoster);
            }
            else
                saldoBank = 0m;
            if (SystemData.Instance.SystemSetting.AcceptText.Contains("{su}"))
            {
                if (PersistentData.Rapportdata != null && withReport)
                {
                    var line = PersistentData.Rapportdata.Find((r) => r.HiddenSort == 10);
                    saldoBogforing = line?.Saldo ?? 0m;
                }
                else
                    saldoBogforing = BankAfstemning.Utility.FinansSum.FetchUltimoSaldoStatuskonto(SystemData.Instance.ValdafenDb.Connectionstring, externalAccount.FinSelskabNr ?? 0, externalAccount.Art, endDate, externalAccount.BenytValuta, externalAccount.ExternalTableName);
            }
            else
                saldoBogforing = 0m;

            PersistentData.ExternalAfstemAccountList.SaveFinPosInfo(externalAccount, PersistentData.ReportFromDate, externalAccount.TilDato ?? System.DateTime.Today, PersistentData.GetAcceptNote(externalAccount.TilDato ?? System.DateTime.Today, saldoBogforing, saldoBank), externalAccount.ExternalTableName);
        }

        #endregion

        #region --- Opsætning ---

        private static void VisibleButtons(DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup, bool visible)
        {
            ribbonPageGroup.Visible = visible;
        }

        #endregion

        #region --- Lås ---

        /// <summary>
        /// Frys midterste del, mens der udføres 
        /// </summary>
        private void LockAfstemning()
        {
            PersistentData.EnabledButtons(Afstemrpg, false);
            PersistentData.EnabledButtons(ribbonPageGroup9, false);
            PersistentData.EnabledButtons(ribbonPageGroup12, false);
            PersistentData.EnabledButtons(bogforrpg, false);
            infotimer.Stop();
            BeginUpdateBankGrid();
            BeginUpdateExternalGrid();
        }

        /// <summary>
        /// Oplås midterste del.
        /// </summary>
        private void UnlockAfstemning()
        {
            EndUpdateBankGrid();
            EndUpdateExternalGrid();
            EAgv.InvalidateRow(EAgv.FocusedRowHandle);
            PersistentData.EnabledButtons(Afstemrpg, true);
            PersistentData.EnabledButtons(ribbonPageGroup9, true);
            PersistentData.EnabledButtons(ribbonPageGroup12, true);
            PersistentData.EnabledButtons(bogforrpg, true);
            infotimer.Start();
        }

        #endregion

        #region --- Automatiske afstemning ---

        private void UpdateEaAccountList(bool refreshList, bool refreshSelected, int selectedId)
        {
            if (refreshList)
            {
                SetRefreshing(true, selectedId);
                UpdateAccountListAfstem(selectedId, false);
            }
            if (refreshSelected)
            {
                SetAccountDataSource(selectedId);
                UpdateAttuned(PersistentData.ExternalAfstemAccountList, PersistentData.ExternalAfstemAccountList.Where(s => s.AccountId == selectedId).ToList(), GetSelectedFromDate(), GetSelectedToDate(), true);
            }
            UpdateData(new UiHelper.UpdateBehavior());
        }

        private void AutoMergeChosenAccount()
        {
            StartWorking(Resources.MainForm_AutoMergeChosenAccount_Autoafstemmer_posteringer___);
            LockAfstemning();
            try
            {
                if (PersistentData.TransactionMergeHelper == null)
                    return;
                PersistentData.TransactionMergeHelper.AutoMergeTransactionsOnAccount(SystemData.Instance.ActiveUser, (BankAfstemning.Models.AutoafstemMetode)SystemData.Instance.SystemSetting.AfstemMetode, SystemData.Instance.SystemSetting.AfstemMetodeData, true, SystemData.Instance.UserSettings, PersistentData.GetCalcMethodParams());

                UpdateData(new UiHelper.UpdateBehavior());
                SetStatusLbl(Resources.MainForm_AutoMergeChosenAccount_Postering_er__autoafstemt, true);
            }
            finally
            {
                UnlockAfstemning();
                StopWorking();
            }

        }

        private void AutoMergeAccounts()
        {
            try
            {
                AutoMergeAllAccount();
            }
            catch
            {
                // ignored
            }
        }

        private void AutoMergeAccounts(BankAfstemning.ExternalAccountList accountList)
        {
            progresspanel.Width = 300;
            SetProgressPosition();
            StartWorking(Resources.MainForm_AutoMergeAllAccount_Autoafstemmer_konti___);
            try
            {
                var total = accountList.Count;
                var current = 1;
                foreach (var account in accountList)
                {
                    Working(progressPanel1.Caption, string.Format(Resources.MainForm_AutoMergeAllAccount_Konto__0____1__af__2__, account.Name, current++, total), true);

                    if (account.IsAttuned)
                        continue;
                    AutoMergeTransaction(accountList, account, false);
                }

                UpdateEaAccountList(true, false, GetSelectedAccountId());
                SetStatusLbl(Resources.MainForm_AutoMergeChosenAccount_Postering_er__autoafstemt, true);
            }
            finally
            {
                progresspanel.Width = 225;
                StopWorking();
            }

        }

        private void AutoMergeTransaction(BankAfstemning.ExternalAccountList accountList, BankAfstemning.Models.ExternalAccount account, bool reRead)
        {
            var bankTransactionList = new BankAfstemning.BankTransactionList(SystemData.Instance.ValdafenDb, account.LinkedAccountId ?? 0, PersistentData.AfstemFromDate,
                PersistentData.AfstemToDate, BankAfstemning.Models.Translator.Instance, SystemData.Instance.SystemSetting.HandleDoubleTransactions);
            var externalTransactionList = new ExternalTransactionList(SystemData.Instance.ValdafenDb, account.AccountId, PersistentData.AfstemFromDate, PersistentData.AfstemToDate, account.BenytValuta, true, account.ExternalTableName, account.ExternalLinkTableName);

            var localMergeHelper = new BankAfstemning.TransactionMergeHelper(externalTransactionList, bankTransactionList, accountList);
            localMergeHelper.AutoMergeTransactionsOnAccount(SystemData.Instance.ActiveUser,
                (BankAfstemning.Models.AutoafstemMetode)SystemData.Instance.SystemSetting.AfstemMetode,
                SystemData.Instance.SystemSetting.AfstemMetodeData, reRead, SystemData.Instance.UserSettings, PersistentData.GetCalcMethodParams());
        }

        private void AutoMergeAllAccount()
        {
            AutoMergeAccounts(PersistentData.ExternalAfstemAccountList);
        }

        #endregion

        #region --- Opdater til db ---

        private async void UpdateTransactionOnDb()
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
            });
        }
        #endregion

        private void barButtonItem4_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            KonvUiToolbox.Dialogs.InformationBox("Powered by RALLANO @ Valdafen", "Bankafstemning " + PersistentData.GetVersionText());
        }
    }
}
