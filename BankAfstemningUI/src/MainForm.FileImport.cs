/*
 * Imports bank statement files into the accounts shown on the main form. A ribbon click takes the
 * focused external account and sends it through ImportbankFile. API-backed accounts are refreshed
 * directly, and file-based ones go to ImportFile, whose modifier keys choose a background folder
 * read, a forced import or a normal one. DoFileImport parses the file with BankFileReader and uses
 * HandleAccountId's answer to pick one of two paths. One path saves postings for every matching
 * manual account in one batch; the other updates balance and sync status for one account before
 * saving. Both paths ask before saving postings dated on or before an account's last sync, and
 * show the progress panel through StartWorking/StopWorking.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankAfstemningUI.Cache;
using BankAfstemningUI.UiHelper;
using BankFileParser;
using BankFileParser.Enums;
using BankFileParser.Extensions;
using BankFileParser.Models;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Views.Grid;
using KonvUiToolbox;
using KonvBririZaToolbox;
using KonvBririZaToolbox.Db;
using ModuleCallerToolbox;

namespace BankAfstemningUI
{
    /// <summary>
    /// Main form code
    /// </summary>
    public partial class MainForm : RibbonForm
    {
        #region //import af filer

        /// <summary>
        /// Do file import
        /// </summary>
        /// <param name="account">Bank account</param>
        /// <param name="filename">File name</param>
        /// <param name="forced">Import forced / overwrite existant</param>
        private void DoFileImport(ExternalAccount account, string filename, bool forced)
        {
            // A null account means no row was selected; returning here, before StartWorking, keeps
            // the progress panel from showing.
            if (account == null)
            {
                return;
            }

            // The matching StopWorking sits in the finally block, so the panel is hidden on every
            // exit from the try, including the early returns and exceptions.
            StartWorking();
            // Declared outside the try so the code after finally can tell whether the
            // linked-account lookup finished; it stays null only if that lookup threw.
            BankAccount bank = null;
            ReadFileResult ku;
            try
            {
                // No linked bank account means the import silently stops; the finally block still
                // hides the panel.
                bank = PersistentData.ExternalAccountToLinkedBankAccount(account);
                if (bank == null)
                {
                    return;
                }

                BankFileReader converter = null;
                // For this import type the file must first pass a format check against the
                // account's ImportTypeId. The file is then converted by XmlXslConvert, and
                // BankFileReader reads the converted file's path instead of the chosen file.
                if (bank.ImportType == (int)FileBankType.XlsAmpelX)
                {
                    if (XmlXslImportTypeHelper.IsCorrectXmlFileFormat(filename, bank.ImportTypeId))
                    {
                        var xmlXslConvert = new XmlXslConvert(SystemData.Instance.ValdafenDb.Connectionstring);
                        var xslFilepath = xmlXslConvert.ConvertXmlToXsl(filename, bank.ImportTypeId);
                        converter = new BankFileReader((FileBankType)bank.ImportType, xslFilepath);
                    }
                    else
                    {
                        //Fejlmeddelelse hvis der angives forkert xml filformat! Store besked for at det er tydlig at fremhæve der er fejl i formatet
                        var readXmlError = new ReadFileResult();
                        // The format error is built by hand in the same shape as the catch below,
                        // so HasErrors reports it like any parse error. If HasErrors does not stop
                        // here, converter stays null and the check below ends the import.
                        readXmlError.InfoMessages.AddError(Properties.Resources.FormatError,
                            string.Format(Properties.Resources.FormatErrorMessage, bank.ImportTypeId), -1);
                        if (HasErrors(readXmlError, filename))
                        {
                            return;
                        }
                    }
                }
                else
                {
                    converter = new BankFileReader((FileBankType)bank.ImportType, filename);
                }

                // Null only on the failed format branch; every other branch has created a reader.
                if (converter == null)
                {
                    return;
                }

                // The reader gets the linked account's bank code and account number before
                // parsing.
                converter.BankRegNr = bank.BankCode;
                converter.BankKontoNr = bank.AccountNumber;

                ku = converter.Execute(false);
            }
            catch (Exception ex)
            {
                // Any exception from the lookup, the conversion or the parse becomes an error
                // entry holding the exception text. The flow below then reports it through
                // HasErrors instead of letting it escape.
                ku = new ReadFileResult();
                ku.InfoMessages.AddError(
                    Properties.Resources.MainForm_DoFileImport_Import_fejl,
                    string.Format(Properties.Resources.MainForm_DoFileImport_UnalbetoImport, Environment.NewLine,
                        Environment.NewLine, ex), -1);
            }
            finally
            {
                StopWorking();
            }

            // Reaching here with bank still null means the lookup itself threw, so the caught
            // error is the only thing to report.
            if (bank == null)
            {
                HasErrors(ku, filename);
                return;
            }

            // The account-id status is taken before the error check, and the early returns below
            // depend on HasErrors.
            var accountIdStatus = HandleAccountId(ku, bank);

            if (HasErrors(ku, filename))
            {
                return;
            }

            // Yes sends the parsed result to the multi-account path and No to the single-account
            // path; any other DialogResult ends the import without saving.
            switch (accountIdStatus)
            {
                case DialogResult.Yes:
                {
                    FileImportMultipleAccounts(forced, ku, bank);
                    break;
                }
                case DialogResult.No:
                {
                    FileImportOneAccount(forced, ku, bank);
                    break;
                }
            }
        }

        private void FileImportMultipleAccounts(bool forced, ReadFileResult ku, BankAccount bank)
        {
            //bankfilepanel er en bredere progresspanel og med dialog efter afslutning
            progresspanel.Width = 450;
            // The progress panel is widened to 450 for this path and set back to 225 in the
            // finally block, even if saving throws.
            StartWorking("", Properties.Resources.MainForm_DofilImport_Indlaeser_bankfil);
            try
            {
                // One question covers the whole file: if any account has a posting on or before
                // its last sync, declining skips saving for every account in the file.
                var questionByUi = ShouldAccountSaveQuestion(ku, bank);
                var shouldAccountSave = true;
                if (questionByUi)
                {
                    shouldAccountSave = (Dialogs.QuestionBox(
                        Properties.Resources.MainForm_DofilImport_Der_blev_fundet_poster_for_en_periode_der_allerede,
                        Properties.Resources.MainForm_DofilImport_periode_der_allerede, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes);
                }

                if (shouldAccountSave)
                {
                    // Refreshing the visible account list after saving is what lets the new
                    // balances appear.
                    FileImportSaveMultipleAccountsNew(forced, ku);

                    //Der skal opdateres på oprindelige BankAccountlist, for at det nye saldo uhensigt kommer til syne
                    PersistentData.VisibleBankAccountList.FilImportUpdateAccounts();
                }
            }
            finally
            {
                StopWorking();
                progresspanel.Width = 225; // normal størrelse
            }

            // Runs even when the user declined or nothing was saved, so the grid is always
            // reloaded after this path.
            UpdateData(new UpdateBehavior());
        }

        private void FileImportSaveMultipleAccountsNew(bool forced, ReadFileResult ku)
        {
            // Postings from all accounts are collected here and saved in one call after the loop.
            // Balance and sync values are set on the bank objects during the loop, and their
            // status is written only after the postings are saved.
            var banktransactions = new List<BankTransaction>();
            var banktransactionlist = new BankTransactionList(SystemData.Instance.ValdafenDb,
                BankAfstemning.Models.Translator.Instance, SystemData.Instance.SystemSetting.HandleDoubleTransactions);
            var servicelog = new PluginUsageService("PLUGIN-ID-PLACEHOLDER",
                    "DataLookup", "MODULE-ID-PLACEHOLDER",
                    Convert.ToInt32(SystemData.Instance.ServiceDetaljer.ServiceNr),
                    SystemData.Instance.ServiceDetaljer.Debitor, null);

            var updateAccounts = new List<BankAccount>();
            var saveTransactions = new List<BankTransaction>();

            // An account is skipped when it fails ValidateAccountIsManual, has no postings, or
            // yields no actual last posting.
            foreach (var bankAccount in ku.Accounts)
            {
                if (!ValidateAccountIsManual(bankAccount, out var bank))
                {
                    continue;
                }

                var poster = bankAccount.Poster;
                if (!poster.Any())
                {
                    continue;
                }

                // The working list is reused for each account, so it must be cleared; otherwise
                // the previous account's postings would be added to banktransactions a second
                // time. AddRange copies the elements, so clearing does not empty banktransactions.
                saveTransactions.Clear();
                saveTransactions.AddRange(
                    poster.Select(transactionLine => transactionLine.ToBankTransaction(Convert.ToInt32(bankAccount.ExternalId))));

                var last = BankTransactionList.GetActualLast(saveTransactions);
                if (last == null)
                {
                    continue;
                }
                // Balance and sync date move only when forced, when the account was never synced,
                // or when the newest posting is later than the last sync. For example, last sync
                // on day 10 and newest posting on day 12 updates them; a newest posting on day 10
                // does not, but its postings are still saved.
                if (forced || !bank.LastSyncronized.HasValue || bank.LastSyncronized < last.Date)
                {
                    // Der skal opdateres på oprindelige BankAccountlist, for at det nye saldo uhensigt kommer til syne
                    updateAccounts.Add(bank);
                    // doSave is false because the status is written in the loop after the batch
                    // save.
                    FileImportTransactionUpdate(ku, bank, last, false);
                }

                // Postings are saved whether or not the balance was updated above.
                banktransactions.AddRange(saveTransactions);

                // Usage is logged once for each account that reached this point, keyed by a hash
                // of the bank object.
                servicelog.LogUsageAsync(42010, 1, bank.GetStringSha256Hash(), SystemData.Instance.ActiveUser.UserInit,
                    DateTime.Now);
            }

            // Returning here skips nothing in updateAccounts: an account is only added there after
            // its non-empty postings reach this list.
            if (!banktransactions.Any())
            {
                return;
            }
            if (banktransactions.Any())
            {
                banktransactionlist.SaveTransactionsMultipleAccounts(banktransactions);
            }

            foreach (var bank in updateAccounts)
            {
                // Writes the sync status using the values FileImportTransactionUpdate set on the
                // bank object.
                bank.SaveBankIdStatus(SystemData.Instance.ValdafenDb, bank, 1);
            }
        }

        private static bool HasExternalId(string input)
        {
            // Null, empty or whitespace ids count as missing. Only the exact text "0" is also
            // treated as missing, so "00" counts as an id.
            if (string.IsNullOrWhiteSpace(input))
            {
                return false;
            }

            return !input.Equals("0");
        }

        private bool ValidateAccountIsManual(FileBankAccount bankAccount, out BankAccount bank)
        {
            // On a false result the out value may still be the found account, for example when it
            // is not manual; callers use it only when true.
            bank = null;
            if (!HasExternalId(bankAccount.ExternalId))
            {
                return false;
            }

            // Matching compares the file's ExternalId with the account id as text, so the match
            // must be exact; a leading zero or surrounding space makes it fail.
            bank = PersistentData.VisibleBankAccountList.Find(b =>
                b.AccountId.ToString().Equals(bankAccount.ExternalId));

            if (bank == null)
            {
                return false;
            }

            if (!bank.IsManual)
            {
                return false;
            }

            // Accounts outside the active user's group are treated as if they were not in the
            // file.
            if (!bank.IsInGroup(SystemData.Instance.ActiveUser.DsGruppeid))
            {
                return false;
            }

            return true;
        }

        private static void FileImportTransactionUpdate(ReadFileResult ku, BankAccount bank, BankTransaction last, bool doSave = true)
        {
            // A missing balance on the newest posting becomes zero, and booked balance is set
            // equal to available balance.
            bank.AvailableBalance = last.Balance ?? decimal.Zero;
            bank.BookedBalance = bank.AvailableBalance;
            // The file's own date is preferred for the sync date; the newest posting's date is
            // used only when the file has none.
            bank.LastSyncronizedOk = ku.FileDate ?? last.Date;
            bank.LastSyncronized = bank.LastSyncronizedOk;
            var result = Properties.Resources.MainForm_DofilImport_Ok;
            var date = last.Date;
            // The result text gets the newest posting's date only when that date is set, so a
            // default date leaves the plain OK text.
            if (date > DateTime.MinValue)
            {
                result =
                    string.Format(
                        Properties.Resources.MainForm_DofilImport__0___Nyeste_post__1__, result,
                        date.ToShortDateString());
            }

            bank.LastSyncronizedResult = result;
            // The multi-account path passes false and saves the status itself after the postings
            // are stored.
            if (doSave)
            {
                bank.SaveBankIdStatus(SystemData.Instance.ValdafenDb, bank.LastSyncronizedOk ?? DateTime.Now, 1, result,
                    bank.LastSyncronizedOk ?? DateTime.Now, null);
            }
        }

        /// <summary>
        /// Every account in the file is compared with the sync date of the bank account the
        /// postings belong to.
        /// </summary>
        private bool ShouldAccountSaveQuestion(ReadFileResult ku, BankAccount bank)
        {
            // The postings are built and filtered the same way as in the save loop, so the
            // question concerns exactly the postings that would be saved.
            foreach (var bankAccount in ku.Accounts)
            {
                if (!ValidateAccountIsManual(bankAccount, out var accountBank))
                {
                    continue;
                }

                var saveTransactions = new List<BankTransaction>();
                var poster = bankAccount.Poster;
                if (poster.Any())
                {
                    saveTransactions.AddRange(
                        poster.Select(transactionLine => transactionLine.ToBankTransaction(Convert.ToInt32(bankAccount.ExternalId))));
                }

                if (!saveTransactions.Any())
                {
                    continue;
                }

                var last = BankTransactionList.GetActualLast(saveTransactions);
                if (last == null)
                {
                    continue;
                }

                // Accounts that were never synced cannot overlap an earlier import and are
                // skipped.
                if (!accountBank.LastSyncronized.HasValue)
                {
                    continue;
                }

                // Returns true at the first account with any posting dated on or before that
                // account's own last sync; false when no account has one.
                if (saveTransactions.Exists(g => g.Date <= accountBank.LastSyncronized))
                {
                    return true;
                }
            }

            return false;
        }

        private void ExternalFileImportOneAccount(ReadFileResult ku, ExternalAccount bank)
        {
            // Only the first account in the file is used. Its postings are tied to the selected
            // external account's AccountId, not to any id in the file.
            var bankAccount = ku.Accounts.FirstOrDefault();
            if (bankAccount != null)
            {
                var poster = bankAccount.Poster;
                if (poster.Any())
                {
                    var saveTransactions =
                        poster.Select(transactionLine => transactionLine.ToExternalTransaction(bank.AccountId))
                            .ToList();
                    ExternalFileImportAccount(bank, saveTransactions);
                }
                else
                {
                    // Both the no-postings and no-account cases end with the same information
                    // message and nothing is saved.
                    Dialogs.InformationBox(
                        Properties.Resources.MainForm_DofilImport_Ingen_poster_fundet_til_valgt_konto, "");
                }
            }
            else
            {
                Dialogs.InformationBox(Properties.Resources.MainForm_DofilImport_Ingen_poster_fundet_til_valgt_konto,
                    "");
            }
        }

        private void ExternalFileImportAccount(ExternalAccount bank, List<FinancialTransaction> saveTransactions)
        {
            // Wraps the save in the progress panel; the finally block hides it even if saving
            // throws.
            StartWorking(Properties.Resources.MainForm_DofilImport_Indlaeser_bankfil);
            try
            {
                FileImportSaveTransactions(bank, saveTransactions);
            }
            finally
            {
                StopWorking();
            }
        }

        private void FileImportOneAccount(bool forced, ReadFileResult ku, BankAccount bank)
        {
            // Picks the file account whose ExternalId equals the linked account's id as text; any
            // other accounts in the file are ignored on this path.
            var bankAccount =
                ku.Accounts.Find(
                    p => !string.IsNullOrWhiteSpace(p.ExternalId) && p.ExternalId.Equals(bank.AccountId.ToString()));

            if (bankAccount != null)
            {
                var poster = bankAccount.Poster;
                if (poster.Any())
                {
                    var saveTransactions =
                        poster.Select(transactionLine => transactionLine.ToBankTransaction(bank.AccountId)).ToList();
                    FileImportAccount(forced, ku, bank, saveTransactions);
                }
                else
                {
                    Dialogs.InformationBox(
                        Properties.Resources.MainForm_DofilImport_Ingen_poster_fundet_til_valgt_konto, "");
                }
            }
            else
            {
                Dialogs.InformationBox(Properties.Resources.MainForm_DofilImport_Ingen_poster_fundet_til_valgt_konto,
                    "");
            }
        }

        private void FileImportAccount(bool forced, ReadFileResult ku, BankAccount bank,
            List<BankTransaction> saveTransactions)
        {
            StartWorking(Properties.Resources.MainForm_DofilImport_Indlaeser_bankfil);
            try
            {
                // The sync date is captured before the update below so the overlap question
                // compares postings with the previous sync. Once the update sets it to the file
                // date, almost every posting would otherwise look already imported.
                var last = BankTransactionList.GetActualLast(saveTransactions);
                var bankLast = bank.LastSyncronized;
                if (last == null)
                {
                    return;
                }

                // Same rule as the multi-account path: forced, never synced, or newer postings
                // move the balance and sync date.
                if (forced || !bank.LastSyncronized.HasValue || bank.LastSyncronized < last.Date)
                {
                    bank.AvailableBalance = last.Balance ?? decimal.Zero;
                    bank.BookedBalance = bank.AvailableBalance;
                    var result = Properties.Resources.MainForm_DofilImport_Ok;
                    var date = last.Date;
                    if (date > DateTime.MinValue)
                    {
                        result =
                            string.Format(
                                Properties.Resources.MainForm_DofilImport__0___Nyeste_post__1__, result,
                                date.ToShortDateString());
                    }

                    // As in FileImportTransactionUpdate, the file date wins over the newest
                    // posting's date.
                    bank.LastSyncronizedOk = ku.FileDate != null ? ku.FileDate.Value : last.Date;
                    bank.LastSyncronized = bank.LastSyncronizedOk;
                    bank.LastSyncronizedResult = result;
                    bank.IsDirty = true;

                    bank.SaveBankIdStatus(SystemData.Instance.ValdafenDb, bank.LastSyncronizedOk ?? DateTime.Now, 1, result,
                        bank.LastSyncronizedOk ?? DateTime.Now, null);

                    // The status is saved and the visible list refreshed before the user is asked
                    // about overlap, so declining below does not undo the balance update.
                    PersistentData.VisibleBankAccountList.FilImportUpdateAccounts();
                }

                var shouldAccountSave = true;
                // Asks only when the account had a previous sync and at least one posting falls on
                // or before it.
                if (bankLast.HasValue && saveTransactions.Exists(g => g.Date <= bankLast))
                {
                    shouldAccountSave = (Dialogs.QuestionBox(
                        Properties.Resources.MainForm_DofilImport_Der_blev_fundet_poster_for_en_periode_der_allerede,
                        Properties.Resources.MainForm_DofilImport_periode_der_allerede, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes);
                }

                // Postings are saved only for manual accounts, even if the user agreed.
                if (shouldAccountSave && bank.IsManual)
                {
                    FileImportSaveTransactions(bank, saveTransactions);
                }
            }
            finally
            {
                StopWorking();
            }
        }

        /// <summary>
        /// Save transactions
        /// </summary>
        /// <param name="bank">Ekstern bankkonto</param>
        /// <param name="saveTransactions">Transaktioner som skal gemmes</param>
        private void FileImportSaveTransactions(ExternalAccount bank, List<FinancialTransaction> saveTransactions)
        {
            var banktransactionlist = new ExternalTransactionList(SystemData.Instance.ValdafenDb);
            // An empty list returns before any stamping, saving or refresh.
            if (!saveTransactions.Any())
            {
                return;
            }

            // Each transaction is stamped with the account's company number and type and the
            // current time, and BelobVal is copied from Belob before saving.
            foreach (var saveTransaction in saveTransactions)
            {
                saveTransaction.FinSelskabNr = bank.FinSelskabNr;
                saveTransaction.Art = bank.Art;
                saveTransaction.OprettetDato = DateTime.Now;
                saveTransaction.BelobVal = saveTransaction.Belob;
            }

            banktransactionlist.SaveTransactions(saveTransactions, false);
            // The form reloads only after a save; the empty-list return above skips it.
            UpdateData(new UpdateBehavior());
        }

        /// <summary>
        /// Save transactions
        /// </summary>
        /// <param name="bank">Bankkonto</param>
        /// <param name="saveTransactions">Transaktioner som skal gemmes</param>
        private void FileImportSaveTransactions(BankAccount bank, List<BankTransaction> saveTransactions)
        {
            var banktransactionlist = new BankTransactionList(SystemData.Instance.ValdafenDb,
                BankAfstemning.Models.Translator.Instance, SystemData.Instance.SystemSetting.HandleDoubleTransactions);
            // With no postings the method returns before saving, logging, refreshing or marking
            // duplicates.
            if (!saveTransactions.Any())
            {
                return;
            }

            banktransactionlist.SaveManualTransactions(SystemData.Instance.ValdafenDb, saveTransactions);
            UpdateData(new UpdateBehavior());

            var servicelog = new PluginUsageService("PLUGIN-ID-PLACEHOLDER",
                "DataLookup", "MODULE-ID-PLACEHOLDER",
                Convert.ToInt32(SystemData.Instance.ServiceDetaljer.ServiceNr),
                SystemData.Instance.ServiceDetaljer.Debitor, null);

            servicelog.LogUsageAsync(42010, 1, bank.GetStringSha256Hash(), SystemData.Instance.ActiveUser.UserInit,
                DateTime.Now);

            var levels = SystemData.Instance.SystemSetting.AutoMarkLevels;
            // Duplicate marking runs only when auto-mark levels are configured and the account has
            // ValiderDubletter set.
            if (levels == null || !levels.Any() || !bank.ValiderDubletter)
            {
                return;
            }

            // A second list is used for marking, created with false as its last argument, unlike
            // the list used for saving.
            var banktransactionlist2 = new BankTransactionList(SystemData.Instance.ValdafenDb,
                BankAfstemning.Models.Translator.Instance, false);

            // Marks from the earliest saved posting's date, or today when none is found, through
            // today.
            banktransactionlist2.MarkingDubletter(bank.AccountId,
                BankTransactionList.GetActualFistDate(saveTransactions) ?? DateTime.Today,
                DateTime.Today, levels, true);
            banktransactionlist2.SaveDuplesTransactions(banktransactionlist2);
        }
        #endregion //import af filer

        /// <summary>
        /// Accounts that are not manual are ignored.
        /// </summary>
        private void ImportbankFile(ExternalAccount selectedAccount)
        {
            var bank = PersistentData.ExternalAccountToLinkedBankAccount(selectedAccount);
            if (bank == null)
            {
                return;
            }

            if (!bank.IsManual)
            {
                return;
            }

            // This import type is refreshed through BoligHelper from AfstemFromDate instead of a
            // file, and only when AccountImport is set.
            if (bank.ImportType == (int)FileBankType.DsBoligApi)
            {
                if (bank.AccountImport == null)
                {
                    return;
                }

                BoligHelper.UpdateDsBankAccountFromBririZa(bank, PersistentData.AfstemFromDate);
                UpdateAfstemData(true);
                return;
            }

            // An account with no import type gets an error message and no file dialog.
            if (bank.ImportType == (int)FileBankType.None)
            {
                PersistentData.ShowError(string.Format(Properties.Resources.InvalidImportType,
                    FileBankType.None),
                    true, "");
                return;
            }

            ImportFile(selectedAccount);
        }

        private void ImportExternalTransaction(ExternalAccount selectedAccount)
        {
            // Only archive-type reconciliation accounts can import external transactions.
            if (selectedAccount.ReconciliationType == ReconType.Arkiv)
            {
                ImportExternalFile(selectedAccount);
            }
        }

        private void ImportExternalFile(ExternalAccount selectedAccount)
        {
            openFileDialog1.Title = Properties.Resources.Choosefile;
            // Cancelling the dialog or returning a blank name imports nothing.
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var filename = openFileDialog1.FileName;
            if (!String.IsNullOrWhiteSpace(filename))
            {
                DoExternalFileImport(selectedAccount, filename);
            }
        }

        private void ImportFile(ExternalAccount selectedAccount)
        {
            var forced = false;
            // Ctrl+Shift reads the whole folder for all visible accounts and shows no dialog. Ctrl
            // alone forces the balance update and changes the dialog title.
            if (ModifierKeys.HasFlag(Keys.Control) &&
                ModifierKeys.HasFlag(Keys.Shift))
            {
                ImpartAllFiles();
                // oversigt over en mappe
                return;
            }

            if (ModifierKeys.HasFlag(Keys.Control))
            {
                //hvis Ctrl holder
                forced = true;
                openFileDialog1.Title = Properties.Resources.MainForm_importbankfilbtn_ItemClick_Vaelg_bankfil_____Tvungen_saldo_opdatering_;
            }
            else
            {
                openFileDialog1.Title = Properties.Resources.MainForm_importbankfilbtn_ItemClick_Vaelg_bankfil___;
            }

            if (openFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var filename = openFileDialog1.FileName;
            if (!String.IsNullOrWhiteSpace(filename))
            {
                DoFileImport(selectedAccount, filename, forced);
            }
        }

        private void ImpartAllFiles()
        {
            // Runs the folder read on a thread-pool task; this method returns at once and neither
            // waits for it nor refreshes the form.
            Task.Run(() =>
                new BankAfstemning.IndlaesKontoUdtog.ReadManualFiles(SystemData.Instance.ValdafenDb, PersistentData.VisibleBankAccountList.GetBankAccountId).ReadFiles(Translator.Instance));
        }

        private void importbankfilbtn_ItemClick(object sender, ItemClickEventArgs e)
        { // foregår i menupunkterne når der klikkes ellers vælges det kørende element
            // Does nothing when the clicked item has no visible links.
            if (e.Item.GetVisibleLinks().Count <= 0)
            {
                return;
            }

            // Uses the focused row of the external account grid and needs a linked account id
            // above zero.
            if (DevExpressHelper.GetFocusedRowData(EAgv, out ExternalAccount selectedAccount))
            {
                if (!(selectedAccount.LinkedAccountId > 0))
                {
                    return;
                }

                ImportbankFile(selectedAccount);
            }
        }

        private void ToggleTimers()
        {
            // Restarts each panel's timer only while that docked panel is not hidden.
            if (kontaktinfopnl.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden)
            {
                contactinfotimer.Restart();
            }

            if (detailsdpnl.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden)
            {
                detailtimer.Restart();
            }
        }
    }
}
