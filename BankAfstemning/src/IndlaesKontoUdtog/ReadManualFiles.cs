/*
 * Imports bank statement files from a configured folder and stores their postings for bank
 * accounts flagged as manual. ReadFiles checks the folder setting first. LoadFiles then parses
 * every file whose name does not start with "LCK_", runs XML files through an XSL conversion,
 * archives each file under the backup settings, and merges accounts across files by bank code and
 * account number. Each manual account is matched to its postings through ExternalId, which
 * HandleFileResults fills from the injected lookup delegate. Matched postings are converted and
 * translated, the account status is updated, the transactions are saved, usage is logged, and
 * duplicates are marked last.
 */
#region Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning.Models;
using BankAfstemning.Properties;
using BankAfstemning.Utility;
using BankFileParser;
using BankFileParser.Enums;
using BankFileParser.Extensions;
using BankFileParser.Models;
using KonvToolbox;
using ModuleCallerToolbox;
using KonvBririZaToolbox.Db;
using Quartz.Util;

#endregion

namespace BankAfstemning.IndlaesKontoUdtog
{
    public class ReadManualFiles
    {
        /// <summary>
        /// Maps a bank code and an account number to an account id. The result becomes each parsed
        /// account's ExternalId, which ReadFiles compares with BankAccount.AccountId. When this is
        /// null, ExternalId keeps whatever the parser set.
        /// </summary>
        private readonly Func<string, string, int> _getBankAccountId;
        /// <summary>
        /// Used only to load the company's bank accounts; the transactions and the account status
        /// are saved through SystemData.Instance.ValdafenDb instead.
        /// </summary>
        private readonly BririZaDatabase _bririZaDatabase;

        public ReadManualFiles(BririZaDatabase valdafenDb, Func<string, string, int> getBankAccount)
        {
            _bririZaDatabase = valdafenDb;
            _getBankAccountId = getBankAccount;
        }

        /// <summary>
        /// Starts as an empty lambda so every call can invoke it without a null check.
        /// </summary>
        public EventHandler<string> OnShowInfo { get; set; } = (a, b) => { };

        /// <summary>
        /// Returns false when PathToManualFiles is blank or names a folder that does not exist.
        /// ReadFiles then returns without scanning and without sending any progress message.
        /// </summary>
        private bool Shouldcontinue()
        {
            //check for properties for pathToFiles
            if (String.IsNullOrWhiteSpace(SystemData.Instance.SystemSetting.PathToManualFiles))
            {
                return false;
            }

            if (!Directory.Exists(SystemData.Instance.SystemSetting.PathToManualFiles))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// translator may be null, in which case posting texts are stored as read. Accounts for
        /// which IsInGroup(group) is false are skipped after their progress count.
        /// </summary>
        public void ReadFiles(Translator translator, int? group = null)
        {
            if (!Shouldcontinue())
            {
                return;
            }

            // An exception from loading, the account lookup or saving is logged and ends the whole
            // loop, so accounts after the failing one are not processed in this run.
            try
            {
                OnShowInfo(this, Resource.Reading_files);

                //try and scan the folder for manual files. 
                var fileResult = LoadFiles(SystemData.Instance.SystemSetting.PathToManualFiles);

                OnShowInfo(this, Resource.Reading_bankaccounts);

                // Only accounts flagged IsManual take part; files for any other account are still
                // parsed and archived, but their postings are ignored.
                var bankAccountList = new BankAccountList(_bririZaDatabase)
                    .AllBankAccountsInCompany().Where(b => b.IsManual).ToList();

                //read and save the files if we have accounts.
                var no = 1;
                var count = bankAccountList.Count;
                foreach (var ba in bankAccountList)
                {
                    // no is counted before the group check, so the progress numbers include
                    // skipped accounts.
                    DoShowInfo(no, ba, count);
                    no++;
                    if (!ba.IsInGroup(@group))
                        continue;

                    // The match is on text: AccountId 17 matches ExternalId "17", and a blank
                    // ExternalId never matches.
                    var getFileRead = fileResult.Accounts.Find(
                        b => !string.IsNullOrWhiteSpace(b.ExternalId) && b.ExternalId.Equals(ba.AccountId.ToString()));

                    if (getFileRead == null || !getFileRead.Poster.Any())
                        continue;

                    var getTransactions = HandleTransactions(translator, getFileRead);

                    // If every line failed to convert, nothing is saved and the account status
                    // stays unchanged.
                    if (!getTransactions.Any())
                        continue;

                    SaveBankAccountStatus(getTransactions, ba);

                    //save the results (their texts were translated as they were read)
                    var l = new BankTransactionList(SystemData.Instance.ValdafenDb,
                        null,
                        SystemData.Instance.SystemSetting
                            .HandleDoubleTransactions);
                    l.SaveManualTransactions(SystemData.Instance.ValdafenDb, getTransactions);

                    // Logs one usage entry for each account that received transactions, keyed by
                    // ba.GetStringSha256Hash(); a null BankLoginOwnerInit is logged as
                    // "Automatic".
                    new PluginUsageService("00000000-0000-0000-0000-000000000000", "DataLookup",
                        "00000000-0000-0000-0000-000000000001",
                        Convert.ToInt32(SystemData.Instance.ServiceDetaljer.ServiceNr),
                        SystemData.Instance.ServiceDetaljer.Debitor)
                        .LogUsageAsync(42010, 1, ba.GetStringSha256Hash(),
                            ba.BankLoginOwnerInit ?? "Automatic", DateTime.Now);

                    //handle dublicated (needs to happend after save, so we can compare with other days)
                    HandleDouples(translator, ba, getTransactions);
                }
            }
            catch (Exception exception)
            {
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Error,
                    "Reading manual files {0}", WinApiHelper.FlattenException(exception));
            }

            // Clears the progress text, also after an error or when no manual accounts exist.
            OnShowInfo(this, @"");
        }

        /// <summary>
        /// Runs only when AutoMarkLevels has entries and the account has ValiderDubletter set. The
        /// range starts at the date GetActualFistDate returns for the new batch, or today when that
        /// is null, and ends today. The already saved transactions from those days are compared as
        /// well.
        /// </summary>
        private static void HandleDouples(Translator translator, BankAccount ba, List<BankTransaction> getTransactions)
        {
            var de = SystemData.Instance.SystemSetting.AutoMarkLevels;
            //handle dublicated (needs to happend after save, so we can compare with other days)
            if (de != null && de.Any() && ba.ValiderDubletter)
            {
                var d = new BankTransactionList(SystemData.Instance.ValdafenDb,
                    translator, false);
                d.MarkingDubletter(ba.AccountId,
                    BankTransactionList.GetActualFistDate(getTransactions) ?? DateTime.Today, DateTime.Today, de,
                    true);

                // Persists the marks that MarkingDubletter set on d.
                d.SaveDuplesTransactions(d);
            }
        }

        /// <summary>
        /// Only moves the status forward. If LastSyncronized is the 3rd and the newest posting is
        /// dated the 2nd, nothing changes. If the newest posting is dated the 5th, the balances and
        /// sync dates are taken from that posting.
        /// </summary>
        private static void SaveBankAccountStatus(List<BankTransaction> getTransactions, BankAccount ba)
        {
            //save the sync account info
            var getLastTransaction = BankTransactionList.GetActualLast(getTransactions);
            if (getLastTransaction != null && ba != null)
            {
                if (ba.LastSyncronized == null || ba.LastSyncronized < getLastTransaction.Date)
                {
                    // A missing balance becomes 0, and the booked balance copies it, so both hold
                    // the last posting's balance.
                    ba.AvailableBalance = getLastTransaction.Balance ?? 0;
                    ba.BookedBalance = ba.AvailableBalance;
                    ba.LastSyncronizedOk = getLastTransaction.Date;
                    ba.LastSyncronized = ba.LastSyncronizedOk;
                    var result = "Ok";

                    var d = getLastTransaction.Date;
                    //final message for the register
                    if (d > DateTime.MinValue)
                    {
                        result = string.Format(Resource.Newest_post, result, d.ToShortDateString());
                    }

                    ba.LastSyncronizedResult = result;
                    ba.SaveBankIdStatus(SystemData.Instance.ValdafenDb, ba.LastSyncronizedOk ?? DateTime.Now, 1, result,
                        ba.LastSyncronizedOk ?? DateTime.Now, ba.BookedBalance);
                    ba.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Each posting is converted on its own, so a line that throws is logged and dropped while
        /// the others are still returned. ExternalId is numeric here, because ReadFiles matched it
        /// against AccountId's text.
        /// </summary>
        private static List<BankTransaction> HandleTransactions(Translator translator, FileBankAccount getFileRead)
        {
            var getTransactions = new List<BankTransaction>();
            foreach (var line in getFileRead.Poster)
            {
                try
                {
                    var t = line.ToBankTransaction(Convert.ToInt32(getFileRead.ExternalId));
                    if (translator != null)
                    {
                        t.Text = translator.Translate(t.Text);
                    }

                    getTransactions.Add(t);
                }
                catch (Exception exception)
                {
                    SystemData.Instance.LogHandler.Log(EventLogEntryType.Error,
                        "Mapping lines to banktransaction, linie {0}", WinApiHelper.FlattenException(exception));
                }
            }

            return getTransactions;
        }

        private void DoShowInfo(int no, BankAccount ba, int count)
        {
            // Reports only on every fifth account: with 12 accounts, messages appear at 5 and 10.
            if ((no % 5) == 0)
            {
                OnShowInfo(this, String.Format(Resource.ReadFiles_Henter_transaktioner_for_bruger_konto, ba.Name, no, count));
            }
        }

        /// <summary>
        /// Mode 1 renames the file into PathToBackupManualFiles with an optional prefix or suffix,
        /// and falls back to the "LCK_" rename when no backup path is set. Mode 2 deletes files
        /// that succeeded. Any other value renames the file in place with "LCK_". Files that failed
        /// get "LCK_ERROR_", or in mode 1 with a backup path, "ERROR_" before the prefix. LoadFiles
        /// skips names starting with "LCK_", so files renamed in place are not read again.
        /// </summary>
        private void HandleArchiving(string fileName, bool isError)
        {
            switch (SystemData.Instance.SystemSetting.DokBackupTypeManualFiles)
            {
                case 1:
                    if (String.IsNullOrWhiteSpace(SystemData.Instance.SystemSetting.PathToBackupManualFiles))
                    {
                        if (isError)
                        {
                            FileHandler.TryRenameFile(fileName, "LCK_ERROR_");
                            break;
                        }

                        FileHandler.TryRenameFile(fileName, "LCK_");
                        break;
                    }

                    var prefix = string.Empty;
                    var postFix = string.Empty;

                    // A style that starts with "_" becomes a suffix, any other style a prefix.
                    // "{dt}" is replaced by the current time as yyyyMMddHHmm, so "_{dt}" turns
                    // into "_" followed by twelve digits.
                    if (!String.IsNullOrWhiteSpace(SystemData.Instance.SystemSetting.RenameStyleBackupManualFiles))
                    {
                        if (SystemData.Instance.SystemSetting.RenameStyleBackupManualFiles.StartsWith("_"))
                        {
                            postFix = SystemData.Instance.SystemSetting.RenameStyleBackupManualFiles.Replace("{dt}",
                                DateTime.Now.ToString("yyyyMMddHHmm"));
                        }
                        else
                        {
                            prefix = SystemData.Instance.SystemSetting.RenameStyleBackupManualFiles.Replace("{dt}",
                                DateTime.Now.ToString("yyyyMMddHHmm"));
                        }
                    }

                    if (isError)
                    {

                        FileHandler.TryRenameFile(fileName, "ERROR_" + prefix, postFix, SystemData.Instance.SystemSetting
                            .PathToBackupManualFiles);
                        break;
                    }

                    FileHandler.TryRenameFile(fileName, prefix, postFix,
                        SystemData.Instance.SystemSetting.PathToBackupManualFiles);

                    break;

                case 2:
                    //delete file
                    if (isError)
                    {
                        FileHandler.TryRenameFile(fileName, "LCK_ERROR_");
                        break;
                    }

                    FileHandler.TryDeleteFile(fileName);
                    break;

                default:
                    if (isError)
                    {
                        FileHandler.TryRenameFile(fileName, "LCK_ERROR_");
                        break;
                    }

                    FileHandler.TryRenameFile(fileName, "LCK_");
                    break;
            }
        }

        private BankFileParser.Models.ReadFileResult LoadFiles(string pathToManualFiles)
        {
            var fileResult = new List<BankFileParser.Models.ReadFileResult>();

            // The prefix check ignores case, so "lck_a.txt" is skipped too; subfolders are not
            // searched.
            var files =
                Directory.EnumerateFiles(pathToManualFiles)
                    .AsEnumerable().Where(n => !Path.GetFileName(n).StartsWith("LCK_", StringComparison.InvariantCultureIgnoreCase))
                    .ToList();

            foreach (var file in files)
            {
                BankFileReader reader;
                BankFileParser.Models.ReadFileResult getFileRead;

                try
                {
                    // An XML file is first converted with an XSL transform chosen by its format
                    // name, and the converted output is what gets parsed.
                    if (XmlXslImportTypeHelper.IsXmlFileFormat(file))
                    {
                        //convert from xml to xsl
                        var convertHelper = new XmlXslConvert(SystemData.Instance.ValdafenDb.Connectionstring);

                        //find transform file for xml
                        var xslFile = convertHelper.ConvertXmlToXsl(file, XmlXslImportTypeHelper.GetXmlFileFormatName(file));

                        reader = new BankFileReader(FileBankType.XmlConvertedByXsl, xslFile);
                    }
                    else
                    {
                        reader = new BankFileReader(file);
                    }

                    getFileRead = reader.Execute(true);
                }
                catch (Exception exception)
                {
                    // A file that fails to parse is logged and archived as an error, and the loop
                    // goes on with the next file.
                    SystemData.Instance.LogHandler.Log(EventLogEntryType.Error,
                        "Reading manual file {0}", WinApiHelper.FlattenException(exception));
                    HandleArchiving(file, true);
                    continue;
                }

                // Results are kept even when InfoMessages report an error; the file is then
                // archived as an error but its accounts are still merged.
                HandleFileResults(getFileRead, fileResult);

                HandleArchiving(file, getFileRead.InfoMessages.HasError());
            }

            var result = new BankFileParser.Models.ReadFileResult();
            foreach (var item in fileResult)
            {
                foreach (var account in item.Accounts)
                {
                    // Accounts from several files are merged by bank code and account number, so
                    // postings for one account spread across files end up in one list; nulls count
                    // as empty strings on both sides.
                    var acc = result.Accounts.Find(c => (c.BankCode ?? string.Empty).Equals(account.BankCode ?? string.Empty) && (c.AccountNumber ?? string.Empty).Equals(account.AccountNumber ?? string.Empty));
                    if (acc == null)
                    {
                        // The ExternalId of the first file that names this bank code and account
                        // number is kept; the ExternalIds of later files for the same account are
                        // not compared.
                        acc = new BankFileParser.Models.FileBankAccount
                        {
                            AccountNumber = account.AccountNumber ?? string.Empty,
                            BankCode = account.BankCode ?? string.Empty,
                            ExternalId = account.ExternalId
                        };
                        result.Accounts.Add(acc);
                    }

                    // Postings are appended in file order and are not de-duplicated here.
                    acc.Poster.AddRange(account.Poster);
                }
            }

            return result;
        }

        /// <summary>
        /// A result without accounts is dropped. Otherwise each account's ExternalId is overwritten
        /// with the delegate's id as text before the result is kept.
        /// </summary>
        private void HandleFileResults(BankFileParser.Models.ReadFileResult fileReadResult,
            List<BankFileParser.Models.ReadFileResult> fileResult)
        {
            if (fileReadResult.Accounts.Any())
            {
                foreach (var item in fileReadResult.Accounts)
                {
                    if (_getBankAccountId != null)
                    {
                        item.ExternalId = _getBankAccountId(item.BankCode, item.AccountNumber).ToString();
                    }
                }

                fileResult.Add((fileReadResult));
            }
        }
    }
}
