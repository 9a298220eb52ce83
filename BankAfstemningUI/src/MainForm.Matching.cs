/*
 * Handles the matching, note, reconciliation-flag and attachment commands of the main form,
 * working on two grids: BankTransgv holds bank transactions and ExternalTransgv holds external
 * transactions. Most handlers read the selected or focused rows through DevExpressHelper and
 * change the model objects in place. They then save them through PersistentData's transaction
 * lists and refresh the grid. Match searches pass source rows and the full opposite list to
 * OppositeFinder.DoCalculateOpposites, which shows its result in the other grid. Each search is
 * bracketed by StartThinking and StopThinking, and StopThinking sits in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.XtraGrid.Views.Grid;
using KonvUiToolbox;

namespace BankAfstemningUI
{
    public partial class MainForm : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        #region Event handlers

        /// <summary>
        /// Sets IsTilbageFoert on the selected bank transactions, saves them and refreshes the
        /// chosen bank record display. The whole selection is refused if any row is mapped or
        /// ignored, so a partial update never happens.
        /// </summary>
        void TilbageFoerActionBt(object sender, EventArgs e)
        {
            if (!PersistentData.SelectedAndAllowed()) return;

            var bankTransactions = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv);
            if (bankTransactions.Exists(et => et.IsMapped || et.Ignore))
            {
                PersistentData.ShowError(Properties.Resources.MainForm_TilbageFoerActionEt_Afstemte_poster_kan_ikke_tilbagefoeres, false, "");
                return;
            }

            var amount = bankTransactions.Sum(et => et.Amount);
            // When the TilbageforSkalINul setting is on, the selected amounts must cancel out. For
            // example, 100 and -100 sum to 0 and pass, while 100 and -50 sum to 50 and are refused
            // before any flag is set.
            if (SystemData.Instance.SystemSetting.TilbageforSkalINul && amount != decimal.Zero)
            {
                PersistentData.ShowError(Properties.Resources.MainForm_TilbageFoerActionEt_SkalGaaINul, false, "");
                return;
            }

            // Rows that already have IsTilbageFoert set are skipped, so selecting them again
            // changes nothing.
            foreach (var bankTransaction in bankTransactions.Where(bt => !bt.IsTilbageFoert && !bt.IsMapped && !bt.Ignore))
            {
                bankTransaction.IsTilbageFoert = true;
            }

            // Saves the bank transaction list with the active user only after every flag has been
            // set in memory.
            PersistentData.BankTransactionList.UpdateBankTransactions(SystemData.Instance.ActiveUser, true);

            UpdateChosenBankRecordDisplayed();
        }


        /// <summary>
        /// Holding Ctrl while clicking runs AutoBogforAutoLinjerAllAccount, and a plain click runs
        /// BogforAutoLinjer.
        /// </summary>
        private void barButtonItem10_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if ((ModifierKeys & Keys.Control) == Keys.Control)
                AutoBogforAutoLinjerAllAccount();
            else
                BogforAutoLinjer();
        }

        /// <summary>
        /// AddKladdelin and AddKladdelinTekst both call BogforLinjer and differ only in the flag
        /// passed: false here, true in AddKladdelinTekst.
        /// </summary>
        private void AddKladdelin(object sender, EventArgs e)
        {
            BogforLinjer(false);
        }

        private void RemoveKladdelin(object sender, EventArgs e)
        {
            RemoveLinjer();
        }

        private void BankTransgv_VisKladdelin(object sender, EventArgs e)
        {
            VisKladdelin();
        }

        private void AddKladdelinTekst(object sender, EventArgs e)
        {
            BogforLinjer(true);
        }

        /// <summary>
        /// With exactly one selected bank row, the dialog is prefilled with its UserMessage, or
        /// empty if that is null. With several rows it starts empty, and on OK every selected row
        /// gets the same note. Nothing is saved when the dialog is cancelled, but the grid is
        /// refreshed either way.
        /// </summary>
        private void EditNote(object sender, EventArgs e)
        {
            if (!PersistentData.HasNormalLicense()) return;

            var bankTransactions = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv);

            var textNote = string.Empty;
            if (bankTransactions.Count == 1)
                textNote = bankTransactions[0].UserMessage ?? textNote;

            var notatDlg = new GodkendDlg(SystemData.Instance.ActiveUser.UserInit, DateTime.Now, textNote,
                Properties.Resources.MainForm_BankTransgvPosteringsNotat, false, 0,
                false, false) { Text = Properties.Resources.MainForm_BankTransgvPosteringstekstTitle };

            if (notatDlg.ShowDialog() == DialogResult.OK)
            {
                foreach (var tr in bankTransactions)
                {
                    tr.UserMessage = notatDlg.Kommentar;
                }

                PersistentData.BankTransactionList.SaveTransactionsInfo(bankTransactions);
            }

            BankTransgv.RefreshData();
        }

        /// <summary>
        /// Same flow as EditNote, for the external grid. The save also needs the external
        /// transaction and mapping table names from PersistentData.
        /// </summary>
        private void EditExternalNote(object sender, EventArgs e)
        {
            if (!PersistentData.HasNormalLicense()) return;

            var externalTransactions = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);

            var textNote = string.Empty;
            if (externalTransactions.Count ==  1)
                textNote = externalTransactions[0].UserMessage ?? textNote;

            var notatDlg = new GodkendDlg(SystemData.Instance.ActiveUser.UserInit, DateTime.Now, textNote,
                Properties.Resources.MainForm_BankTransgvPosteringsNotat, false,0, 
                 false, false) { Text = Properties.Resources.MainForm_BankTransgvPosteringstekstTitle };

            if (notatDlg.ShowDialog() == DialogResult.OK)
            {
                foreach (var tr in externalTransactions)
                {
                    tr.UserMessage = notatDlg.Kommentar;
                }

                PersistentData.ExternalTransactionList.SaveTransactionsInfo(externalTransactions,
                    PersistentData.GetExternalTransactionTableName(), PersistentData.GetMappingTableName());
            }

            ExternalTransgv.RefreshData();
        }

        private void AddKladdelinExtern(object sender, EventArgs e)
        {
            OmposterBogforLinjerExtern(false);
        }

        /// <summary>
        /// AddKladdelinTransAktionExtern and AddKladdelinKorselExtern both call BogforGruppe, with
        /// true and false respectively.
        /// </summary>
        private void AddKladdelinTransAktionExtern(object sender, EventArgs e)
        {
            BogforGruppe(true);
        }

        private void AddKladdelinKorselExtern(object sender, EventArgs e)
        {
            BogforGruppe(false);
        }

        private void RemoveKladdelinExtern(object sender, EventArgs e)
        {
            RemoveLinjerExtern();
        }

        private void FollowTrans(object sender, EventArgs e)
        {
            ShowFollowTrans();
        }

        /// <summary>
        /// Finder modposter til interne poster på aktuel bankkonto.
        /// </summary>
        private void CalculateBankMatch(object sender, EventArgs e)
        {
            CalculateExternalTransactionsMatch();
        }

        private void CalculateNextBankMatch(object sender, EventArgs e)
        {
            CalculateNextExternalTransactionsMatch();
        }

        /// <summary>
        /// Finder modposter til bank postert på aktuel bankkonto.
        /// </summary>
        private void CalculateMatch(object sender, EventArgs e)
        {
            CalculateBankTransactionsMatch();
        }

        private void CalculateNextMatch(object sender, EventArgs e)
        {
            CalculateNextBankTransactionsMatch();
        }

        /// <summary>
        /// ResetAfstemning clears both note and flag, ResetAfstemningFlag clears only the flag, and
        /// ResetAfstemningText clears only the note.
        /// </summary>
        private void ResetAfstemning(object sender, EventArgs e)
        {
            ResetAfstemt(true, true);
        }

        /// <summary>
        /// Lets the user edit the AfstemtNote and Afstemt flag of the focused external row. The
        /// dialog is prefilled with the row's AfstemtAf, AfstemtDen and current flag. A chosen
        /// account is needed because its ExternalTableName is where the change is saved.
        /// </summary>
        private void RedigerAfstemning(object sender, EventArgs e)
        {
            if (!DevExpressHelper.GetFocusedRowData<ExternalTransaction>(
                    ExternalTransgv, out ExternalTransaction focusedRowData)) return;

            if (PersistentData.AfstemChosenAccount == null) return;

            var textNote = focusedRowData.AfstemtNote ?? string.Empty;

            var notatDlg = new GodkendDlg(focusedRowData.AfstemtAf, focusedRowData.AfstemtDen, textNote,
                Properties.Resources.ResetAfstemText, true, 0, true, focusedRowData.Afstemt)
                { Text = Properties.Resources.MainForm_AfstemningRediger };

            if (notatDlg.ShowDialog() != DialogResult.OK) return;

            focusedRowData.AfstemtNote = notatDlg.Kommentar;
            // ToggleValue carries the flag state chosen in the dialog back onto the row.
            focusedRowData.Afstemt = notatDlg.ToggleValue;

            var tableName = PersistentData.AfstemChosenAccount.ExternalTableName;
            PersistentData.ExternalTransactionList.
                SaveFinposAfstemtInfo(focusedRowData, tableName);

            ExternalTransgv.RefreshData();
        }


        private void ResetAfstemningFlag(object sender, EventArgs e)
        {
            ResetAfstemt(false, true);
        }

        private void ResetAfstemningText(object sender, EventArgs e)
        {
            ResetAfstemt(true, false);
        }

        /// <summary>
        /// Resets the note and/or flag of the selected external rows, first in storage and then on
        /// the in-memory objects. If ResetFinposAfstemtInfo throws, the loop is skipped, so the
        /// grid keeps showing the old values and an error is shown instead.
        /// </summary>
        private void ResetAfstemt(bool resetNote, bool resetFlag)
        {
            try
            {
                if (PersistentData.AfstemChosenAccount == null) return;
                var externalTransactions = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);
                if (!externalTransactions.Any()) return;

                var tableName = PersistentData.AfstemChosenAccount.ExternalTableName;
                PersistentData.ExternalTransactionList.
                    ResetFinposAfstemtInfo(externalTransactions, resetNote, resetFlag, tableName);

                foreach (var externalTransaction in externalTransactions)
                {
                    if (resetNote)
                        externalTransaction.AfstemtNote = string.Empty;
                    if (resetFlag)
                        externalTransaction.Afstemt = false;
                }

                ExternalTransgv.RefreshData();
            }
            catch
            {
                PersistentData.ShowError(Properties.Resources.MainForm_ResetAfstemt_Unabletoreset, true, "");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Uses the selected bank rows as sources and all external transactions as candidates,
        /// showing the result in ExternalTransgv. With no selection it returns before
        /// StartThinking, so nothing needs undoing.
        /// </summary>
        private void CalculateExternalTransactionsMatch()
        {
            var bankTransactions = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv);
            
            if (!bankTransactions.Any()) return;

            StartThinking();
            try
            {
                OppositeFinder.DoCalculateOpposites(ExternalTransgv, bankTransactions.ToList<BaseTransAction>(),
                    PersistentData.ExternalTransactionList.ToList<BaseTransAction>(), true);
            }
            finally
            {
                StopThinking();
            }
        }

        /// <summary>
        /// Moves focus row by row down the bank grid until DoCalculateOpposites reports a match
        /// (returns true) or GotoNextRow returns null at the end. It starts from the row after the
        /// current one. On a match, the selection is cleared and the matched row is bookmarked; if
        /// nothing matched, focus goes back to the row handle held at the start.
        /// </summary>
        private void CalculateNextExternalTransactionsMatch()
        {
            var currentRow = BankTransgv.FocusedRowHandle;
            var focusedRowData = DevExpressHelper.GotoNextRow<BankTransaction>(BankTransgv);
            if (focusedRowData == null) return;

            StartThinking();

            var foundMatch = false;
            try
            {
                var finished = false;
                while (!finished)
                {
                    // Lets the form repaint and handle input between rows, so a long search does
                    // not freeze the window.
                    Application.DoEvents();
                    finished = OppositeFinder.DoCalculateOpposites(ExternalTransgv, 
                        new List<BaseTransAction> {focusedRowData},
                        PersistentData.ExternalTransactionList.ToList<BaseTransAction>(), false);
                    if (finished)
                    {
                        BankTransgv.ClearSelection();
                        DevExpressHelper.GotoBookMark(BankTransgv, BankTransgv.FocusedRowHandle);
                        foundMatch = true;
                        // Jumps back to the loop test, which now sees finished as true, so the
                        // focus is not moved past the matched row.
                        continue;
                    }

                    focusedRowData = DevExpressHelper.GotoNextRow<BankTransaction>(BankTransgv);
                    if (focusedRowData == null) 
                        finished = true;
                }
            }
            finally
            {
                if (!foundMatch)
                    DevExpressHelper.GotoBookMark(BankTransgv, currentRow);
                StopThinking();
            }
        }


        /// <summary>
        /// StartThinking is called before the empty-selection check, but the early return sits
        /// inside the try, so the finally block still calls StopThinking.
        /// </summary>
        private void CalculateBankTransactionsMatch()
        {
            StartThinking();

            try
            {
                var accountTransactions = 
                    DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);

                if (!accountTransactions.Any())
                    return;

                OppositeFinder.DoCalculateOpposites(BankTransgv,
                    accountTransactions.ToList<BaseTransAction>(),
                    PersistentData.BankTransactionList.ToList<BaseTransAction>(), true);
            }
            finally
            {
                StopThinking();
            }
        }

        /// <summary>
        /// Sets the flag tested by the loop in CalculateNextBankTransactionsMatch. Because that
        /// loop calls Application.DoEvents, a handler calling this can run while the search is
        /// still going.
        /// </summary>
        private void DoCancelNextMatch()
        {
            CancelCalculateNextBankTransactionsMatch = true;
        }

        /// <summary>
        /// Read on every pass of the next-match loop over external rows and reset to false in its
        /// finally block, so a cancel only stops the search that is running.
        /// </summary>
        bool CancelCalculateNextBankTransactionsMatch { get; set; }

        /// <summary>
        /// Mirrors CalculateNextExternalTransactionsMatch with the grids swapped, and it also stops
        /// when CancelCalculateNextBankTransactionsMatch is set. A cancelled search without a match
        /// returns focus to the starting row.
        /// </summary>
        private void CalculateNextBankTransactionsMatch()
        {
            var currentRow = ExternalTransgv.FocusedRowHandle;
            var focusedRowData = DevExpressHelper.GotoNextRow<ExternalTransaction>(ExternalTransgv);
            if (focusedRowData == null) return;

            StartThinking();

            bool foundMatch = false;
            try
            {
                var finished = false;
                while (!finished && !CancelCalculateNextBankTransactionsMatch)
                {
                    Application.DoEvents();
                    finished = OppositeFinder.DoCalculateOpposites(BankTransgv,
                        new List<BaseTransAction> { focusedRowData },
                        PersistentData.BankTransactionList.ToList<BaseTransAction>(), false);
                    if (finished)
                    {
                        ExternalTransgv.ClearSelection();
                        DevExpressHelper.GotoBookMark(ExternalTransgv, ExternalTransgv.FocusedRowHandle);
                        foundMatch = true;
                        continue;
                    }

                    focusedRowData = DevExpressHelper.GotoNextRow<ExternalTransaction>(ExternalTransgv);
                    if (focusedRowData == null)
                        finished = true;
                }
            }
            finally
            {
                if (!foundMatch)
                    DevExpressHelper.GotoBookMark(ExternalTransgv, currentRow);
                CancelCalculateNextBankTransactionsMatch = false;
                StopThinking();
            }
        }



        /// <summary>
        /// Show all transactions following the postings of selected transactions
        /// </summary>
        private void ShowFollowTrans()
        {
            var bankTransactions = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);
            
            if (!bankTransactions.Any()) return;
            // The ids of the selected external rows are passed to FollowTransDlg.
            var transactionIds = bankTransactions.Select(c => c.TransactionId).ToList();

            var title = new System.Text.StringBuilder(string.Format(Properties.Resources.MainForm_ShowFollowTrans_Folg_poster___0__, accounttitlelbl.Text));
            // For a single row, the date, text and amount are added to the title, for example
            // "[date Rent: 1200]". Several rows get only the account label.
            if (bankTransactions.Count == 1) 
                title.Append(string.Format("[{0} {1}: {2}]", 
                    bankTransactions[0].Date.ToShortDateString(), bankTransactions[0].Text, bankTransactions[0].Amount));

            // Opened with Show rather than ShowDialog, so the form stays usable and several such
            // windows can be open at once.
            var FollowTransDlgInstance = new FollowTransDlg(transactionIds, title.ToString());
            FollowTransDlgInstance.Show();
        }

        #endregion

        private void AddKladdelinTekstExtern(object sender, EventArgs e)
        {
            OmposterBogforLinjerExtern(true);
        }


        /// <summary>
        /// Attaches files to the focused bank row with a file picker. A row with KladdeLinId above
        /// 0 is refused with an information box, and its files are left unchanged.
        /// </summary>
        private void AttachFile(object sender, EventArgs e)
        {
            if (!PersistentData.HasNormalLicense()) return;
            if (PersistentData.BankTransactionList == null) return;

            if (!DevExpressHelper.GetFocusedRowDataExt(
                    BankTransgv, out RowDataExt<BankTransaction> bankTransaction)) return;

            if (bankTransaction.RowData.KladdeLinId > 0)
            {
                Dialogs.InformationBox(
                    Properties.Resources.MainForm_AttachFile_Linjen_er_overfort_til_bogforingskladden__bilag_skal_derfor_tilknyttes_i_kladden_,
                    Properties.Resources.MainForm_AttachFile_Tilknytning_af_fil_fejl___);
                return;
            }

            AttachFileWithDialog(bankTransaction);
        }

        /// <summary>
        /// The existing attachments are cleared only after the user presses OK, so cancelling keeps
        /// them. Every chosen file then becomes one FileAttachment.
        /// </summary>
        private void AttachFileWithDialog(RowDataExt<BankTransaction> bt)
        {
            var openFileDialog = new OpenFileDialog
            {
                Title = Properties.Resources.Choosefile,
                CheckFileExists = true,
                Multiselect = true,
                Filter = Properties.Resources.Allfiles
            };

            if (openFileDialog.ShowDialog() != DialogResult.OK) return;

            // Fjerner evt. eksisterende oploadede fil(er)
            bt.RowData.AttachedFiles.Clear();

            var files = openFileDialog.FileNames.ToList();
            if (files.Any())
            {
                foreach (var file in files)
                {
                    bt.RowData.AttachedFiles.Add(new FileAttachment(file));
                }
            }

            // Only non-negative row handles are refreshed, because DevExpress uses negative
            // handles for rows that are not data rows.
            if (bt.RowHandle >= 0)
                BankTransgv.RefreshRow(bt.RowHandle);
        }




        /// <summary>
        /// With exactly one selected row, the focused row is edited through the dialog prefilled
        /// with its current files. With several rows, one dialog starting empty sets the same files
        /// on all of them, and the step is refused if any row has KladdeLinId above 0. With nothing
        /// selected, the multi-row dialog still opens but no row is changed.
        /// </summary>
        private void AttachPdfFile(object sender, EventArgs e)
        {
            if (!PersistentData.HasNormalLicense()) return;
            if (PersistentData.BankTransactionList == null) return;

            var bankTransactions = DevExpressHelper.GetSelectedRowsDataExt<BankTransaction>(BankTransgv);

            if (bankTransactions.Count == 1)
            {
                if (!DevExpressHelper.GetFocusedRowDataExt(
                        BankTransgv, out RowDataExt<BankTransaction> bankTransaction)) return;

                if (bankTransaction.RowData.KladdeLinId > 0)
                {
                    Dialogs.InformationBox(
                        Properties.Resources.MainForm_AttachFile_Linjen_er_overfort_til_bogforingskladden__bilag_skal_derfor_tilknyttes_i_kladden_,
                        Properties.Resources.MainForm_AttachFile_Tilknytning_af_fil_fejl___);
                    return;
                }

                AttachPdfDialog(bankTransaction);
                return;
            }

            if (bankTransactions.Exists(b => b.RowData.KladdeLinId > 0))
            {
                Dialogs.InformationBox(
                    Properties.Resources.MainForm_AttachFile_Linjen_er_overfort_til_bogforingskladden__bilag_skal_derfor_tilknyttes_i_kladden_,
                    Properties.Resources.MainForm_AttachFile_Tilknytning_af_fil_fejl___);
                return;
            }

            AttachPdfDialog(bankTransactions);
        }


        /// <summary>
        /// Every row's attachments are replaced, even when the dialog returns no file names, so OK
        /// with an empty list removes all files from each row. FileNames is split on '|', for
        /// example "a.pdf|b.pdf" gives two attachments.
        /// </summary>
        private void AttachPdfDialog(List<RowDataExt<BankTransaction>> bt)
        {
            var af = new AddFileForm(new List<FileAttachment>());
            if (af.ShowDialog() != DialogResult.OK) return;

            foreach (var bankTransaction in bt)
            {
                // Fjerner evt. eksisterende oploadede fil(er)
                bankTransaction.RowData.AttachedFiles.Clear();

                if (!string.IsNullOrEmpty(af.FileNames))
                {
                    var files = af.FileNames.Split('|');
                    foreach (var file in files)
                    {
                        bankTransaction.RowData.AttachedFiles.Add(new FileAttachment(file));
                    }
                }

                if (bankTransaction.RowHandle >= 0)
                    BankTransgv.RefreshRow(bankTransaction.RowHandle);
            }
        }

        /// <summary>
        /// Passes the row's current attachment list to AddFileForm so the user starts from the
        /// existing files. The list is then rebuilt from the returned '|'-separated FileNames.
        /// </summary>
        private void AttachPdfDialog(RowDataExt<BankTransaction> bt)
        {
            var af = new AddFileForm(bt.RowData.AttachedFiles);
            if (af.ShowDialog() != DialogResult.OK) return;

            // Fjerner evt. eksisterende oploadede fil(er)
            bt.RowData.AttachedFiles.Clear();

            if (!string.IsNullOrEmpty(af.FileNames))
            {
                var files = af.FileNames.Split('|');
                foreach (var file in files)
                {
                    bt.RowData.AttachedFiles.Add(new FileAttachment(file));
                }
            }

            if (bt.RowHandle >= 0)
                BankTransgv.RefreshRow(bt.RowHandle);
        }

        /// <summary>
        /// Clears attachments only on selected rows that have any and refreshes those rows. It
        /// needs a chosen account rather than a loaded bank transaction list.
        /// </summary>
        private void RemoveAttachedFile(object sender, EventArgs e)
        {
            if (!PersistentData.HasNormalLicense()) return;
            if (PersistentData.AfstemChosenAccount == null) return;

            var rowDatas = DevExpressHelper.GetSelectedRowsDataExt<BankTransaction>(BankTransgv)
                .Where(bt => bt.RowData.AttachedFiles.Any());

            foreach (var rowData in rowDatas)
            {
                rowData.RowData.AttachedFiles.Clear();

                BankTransgv.RefreshRow(rowData.RowHandle);
            }
        }
    }
}
