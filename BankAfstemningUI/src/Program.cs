/*
 * Drives program startup: it parses the command line into the shared SystemData singleton, sets up
 * logging, checks the database connection, version and license, then either runs automatic bank
 * transaction work, opens the login and main window, or both. Every step reads and writes
 * SystemData, so the order in Main matters: Pars must exist before any switch is tested, and the
 * database is upgraded before its version is validated. StartState decides whether SetInfo drives
 * the splash screen or the auto-sync info form. On the auto path, data is fetched first; then, for
 * each linked account, the active user is switched, bank and external transactions are matched,
 * and automatic entries are posted. Switches such as NoUI, NoMain and UpdateDb cut this path short
 * or turn dialogs into log entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ApiGateway;
using BankAfstemning;
using BankAfstemning.Formel;
using BankAfstemning.Integration;
using BankAfstemning.IndlaesKontoUdtog;
using BankAfstemning.Models;
using BankAfstemning.Update;
using BankAfstemning.Utility;
using BankAfstemning.Utility.Logger;
using BankAfstemningUI.Database;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.Security;
using BankAfstemningUI.UiHelper;
using KonvToolbox;
using KonvUiToolbox;
using KonvBririZaToolbox.Login;
using DestinationType = BankAfstemning.Utility.Logger.DestinationType;

namespace BankAfstemningUI
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] vArgs)
        {
            try
            {

                // Visual styles and text rendering must be set before any form or control is
                // created. The splash and info forms may be created as early as the first SetInfo
                // call.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                DevExpress.UserSkins.BonusSkins.Register();

                // Every later step tests switches through Pars, so the parsed arguments must be
                // stored before anything else runs.
                SystemData.Instance.Pars = new Params(vArgs);

                // A help switch ends the run before the SQL operator is registered and before any
                // database or logging work.
                if (HandleHelp())
                    return;
                // Paired with DoSqlOperator.UnRegister after the try/catch. The early returns
                // inside the try leave Main before that line is reached.
                DoSqlOperator.Register();
                RegisterLogging();

                SystemData.Instance.HandleStartupParams();


                // Only the destinations added by RegisterLogging just above, and any set up by
                // HandleStartupParams, receive this entry.
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, Properties.Resources.Program_Main_Start);

                // A failed connection is already reported in TestConnection, so Main just
                // stops here.
                if (!TestConnection())
                    return;

                // What this shows depends on StartState as set by HandleStartupParams. For a state
                // other than MainForm or AutoSync, SetInfo shows nothing.
                SetInfo(Properties.Resources.Program_Main_Starter___);

                SystemData.Instance.BoligKodeList = new KonvBririZaToolbox.Kode.Koder(SystemData.Instance.ValdafenDb.Connectionstring);

                SetInfo(Properties.Resources.Program_Main_Indlaser_systeminfo);
                // Global settings are loaded here so that HandleVersionLock can read
                // SystemSetting.VersionLock. They are loaded again after a successful login in
                // ShowMainProgram.
                SystemData.Instance.GetGlobalSettings();

                SetInfo(Properties.Resources.Program_Main_Versionvalidering);
                if (HandleVersionLock())
                    return;

                SetInfo(Properties.Resources.Program_Main_Opdaterer_database);

                // The database is upgraded before ValidateVersion runs, so the version check
                // compares against the upgraded schema and not the one found at start.
                DatabaseOpdatering.UpdateDatabase(SystemData.Instance.ValdafenDb);
                var versionsinfo = ValidateVersionUtil.ValidateVersion(SystemData.Instance.ValdafenDb);

                // With UpdateDb, the run ends once the upgrade and validation are done. The
                // version result is not acted on and no license check or UI follows.
                if (SystemData.Instance.Pars.ValueExists("UpdateDb"))
                    return;

                if (HandleVersionCheck(versionsinfo))
                    return;

                // UserHandler must exist before HandleAuto, because FetchBankAccountUserId looks
                // up users through it when it switches ActiveUser.
                SystemData.Instance.UserHandler = new UserHandler(SystemData.Instance.ValdafenDb);

                SetInfo(Properties.Resources.Program_Main_Validerer_licens);

                if (LicenseCheck.CheckLicense())
                {
                    // The listen port is applied before HandleAuto so that the ViiaApi built there
                    // receives the overriding RedirectPort.
                    HandleListenPort();

                    HandleAuto();

                    // StartState is set to MainForm only after the auto work has finished. During
                    // HandleAuto it keeps the value from HandleStartupParams, and from here on
                    // SetInfo uses the splash screen.
                    SystemData.Instance.StartState = BankafstemningEnum.StartStates.MainForm;
                    ShowMainProgram();
                }
                else
                {
                    DisplayNoLicense();
                }
            }
            catch (Exception ex)
            {
                // Logging is wrapped on its own so that a failing log handler cannot stop the
                // error dialog that follows.
                try
                {
                    SystemData.Instance.LogHandler.Log(EventLogEntryType.Error, Properties.Resources.Program_Main_Fejl_ved_opstart_, WinApiHelper.FlattenException(ex));
                }
                catch
                {
                    // ignored
                }
                if (!SystemData.Instance.Pars.ValueExists("NoUI"))
                {
                    Dialogs.ErrorBox(Properties.Resources.Program_Main_Fejl_ved_opstart_ + WinApiHelper.FlattenException(ex), Properties.Resources.Program_Main_Fejl);
                }
            }
            DoSqlOperator.UnRegister();
        }

        /// <summary>
        /// Without a UI, the missing license is only logged as a failure audit. Otherwise an error
        /// box is shown whose title carries the debtor from ServiceDetaljer in brackets.
        /// </summary>
        private static void DisplayNoLicense()
        {
            if (SystemData.Instance.Pars.ValueExists("NoUI"))
            {
                SystemData.Instance.LogHandler.Log(EventLogEntryType.FailureAudit, Properties.Resources.Program_Main_Du_har_ikke_licens);
            }
            else
            {
                Dialogs.ErrorBox(Properties.Resources.Program_Main_Du_har_ikke_licens, Properties.Resources.Program_Main_Licensvalidering + @" [" + SystemData.Instance.ServiceDetaljer.Debitor + @"]");
            }
        }

        /// <summary>
        /// The event log is added only for unattended runs (NoUI) that do not also pass NoEventlog,
        /// so interactive runs never write there. The LogToFile switch adds a file destination
        /// whose path is the switch's value, and it works in either mode.
        /// </summary>
        private static void RegisterLogging()
        {
            if (!SystemData.Instance.Pars.ValueExists("NoEventlog") && SystemData.Instance.Pars.ValueExists("NoUI"))
            {
                SystemData.Instance.LogHandler.AddDestinationType(new DestinationType() { Where = Destination.Eventlog, Data = "Bankafstemning" });
            }
            if (SystemData.Instance.Pars.ValueExists("LogToFile"))
            {
                var path = SystemData.Instance.Pars.Value("LogToFile");

                SystemData.Instance.LogHandler.AddDestinationType(new DestinationType() { Where = Destination.File, Data = path });
            }
        }

        /// <summary>
        /// Returns true when any of the four help spellings is given, which tells Main to stop at
        /// once.
        /// </summary>
        private static bool HandleHelp()
        {
            if (!SystemData.Instance.Pars.ValueExists("?") &&
                !SystemData.Instance.Pars.ValueExists("h") &&
                !SystemData.Instance.Pars.ValueExists("help") &&
                !SystemData.Instance.Pars.ValueExists("hjælp"))
                return false;

            ShowHelpClass.ShowHelp();
            return true;
        }

        /// <summary>
        /// Runs only with the prerelease switch, and only when either the system-wide manual-file
        /// backup type or the user's backup type is above zero. If both are zero or below, it
        /// returns without asking. Answering Yes resets both to 0 and saves them: the system
        /// setting through SaveSettings, the user setting for the active user. No leaves both
        /// unchanged.
        /// </summary>
        private static void HandlePreRelease()
        {
            if (!SystemData.Instance.Pars.ValueExists("prerelease"))
                return;


            if (SystemData.Instance.SystemSetting.DokBackupTypeManualFiles <= 0 &&
                !(SystemData.Instance.UserSettings.DokBackupType > 0))
                return;

            var myDialog = new BankAfstemningDialog(Properties.Resources.Program_HandlePreRelease_Prerelease, Properties.Resources.Program_HandlePreRelease_Question, SystemData.Instance.ProgramLicens) { OkText = Properties.Resources.Buttons_Yes, CancelText = Properties.Resources.Buttons_No };

            myDialog.ShowDialog();
            if (myDialog.Cancelpressed)
                return;

            SystemData.Instance.SystemSetting.DokBackupTypeManualFiles = 0;
            SystemData.Instance.SaveSettings(SystemData.Instance.SystemSetting);

            SystemData.Instance.UserSettings.DokBackupType = 0;
            SystemData.Instance.UserSettings.Save(SystemData.Instance.ValdafenDb, SystemData.Instance.ActiveUser);
        }

        /// <summary>
        /// Needs at least one of AutoFetch, AutoMatch or AutoKonter and the OpenApi license, or it
        /// does nothing. The date range from GetSyncFromDate and GetSyncToDate is shared by fetch,
        /// match and posting. Bank accounts are loaded once and used by every step that follows.
        /// </summary>
        private static void HandleAuto()
        {
            if (!SystemData.Instance.Pars.ValueExists("AutoFetch") &&
                !SystemData.Instance.Pars.ValueExists("AutoMatch") &&
                !SystemData.Instance.Pars.ValueExists("AutoKonter"))
                return;

            if (!SystemData.Instance.HasLicense(BankafstemningEnum.LicensType.OpenApi))
                return;

            SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "Auto Start");
            var fromDate = SystemData.Instance.GetSyncFromDate();
            var toDate = SystemData.Instance.GetSyncToDate();

            var bankAccountList = new BankAccountList(SystemData.Instance.ValdafenDb);

            if (!SystemData.Instance.Pars.ValueExists("NoUI"))
                InformationForm.SetInfo(Properties.Resources.Program_Main_Henter_bankkonti___);
            bankAccountList.GetBankAccounts(null, null, SystemData.Instance.SystemSetting.AdressFunctions, SystemData.Instance.TagIdList, false, true);


            // Built whenever any auto switch is set, even when only AutoMatch or AutoKonter is
            // given. It is used only by HandleAutoFetch.
            var viiaApi = new ViiaApi(SystemData.Instance.ValdafenDb,
                null,
                bankAccountList,
                SystemData.Instance.ViiaClientId,
                SystemData.Instance.ViiaClientSecret,
                SystemData.Instance.ServiceDetaljer,
                SystemData.Instance.UseTestApi,
                SystemData.Instance.ProductionApiUrl,
                SystemData.Instance.SandBoxApiUrl,
                SystemData.Instance.RedirectUrl,
                SystemData.Instance.RedirectPort);

            // Sync progress goes to the info form only when a UI is shown, so NoUI runs do not
            // subscribe.
            if (!SystemData.Instance.Pars.ValueExists("NoUI"))
                viiaApi.OnShowInfo += InformationForm.DoShowSyncInfo;

            SystemData.Instance.LogHandler.LogDebug("HandleAutoFetch");
            HandleAutoFetch(viiaApi, fromDate, bankAccountList);
            SystemData.Instance.LogHandler.LogDebug("HandleAutoFetch done");

            // Built after the fetch so that it is read from the database once new data has been
            // stored. It is then shared by matching and posting for every account.
            var externalAfstemList = new ExternalAccountList(SystemData.Instance.ValdafenDb, null, fromDate, toDate);

            // Only accounts with a positive AccountId and a positive LinkedAccountId take part. A
            // null LinkedAccountId compares false and is skipped, so unlinked accounts are never
            // matched or posted.
            var bankAccounts = bankAccountList
                .Where(bankaccount => bankaccount.AccountId > 0 && bankaccount.LinkedAccountId > 0)
                .ToList();

            // The counter starts at 1 and antal is the number of filtered accounts. Both are
            // passed on for the progress text in HandleAutoKonterMatch.
            var no = 1;
            var antal = bankAccounts.Count;

            InformationForm.SetInfo(string.Format(Properties.Resources.Program_Main_Starter_automerge_for__0__konti, antal));

            HandleAutoKonterMatch(bankAccounts, no, antal, fromDate, toDate, externalAfstemList);
            StartupSyncDone();

            SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "Auto Finished");
        }

        /// <summary>
        /// Per-user settings are loaded in one pass only when AutoKonter is set; otherwise
        /// userClasses stays null and no per-user posting settings are found. An exception on one
        /// account is logged with its AccountId, and the loop continues with the next account.
        /// </summary>
        private static void HandleAutoKonterMatch(List<BankAccount> bankAccountList, int no, int antal, DateTime fromDate, DateTime toDate, ExternalAccountList externalAfstemList)
        {
            Dictionary<int, UserSettingsClass> userClasses = null;
            if (SystemData.Instance.Pars.ValueExists("AutoKonter"))
            {
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "AutoKonter");
                userClasses = new UserSettingsLoader(SystemData.Instance.ValdafenDb).LoadAll();
            }

            if (SystemData.Instance.Pars.ValueExists("AutoMatch"))
            {
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "AutoMatch");
            }

            if (!SystemData.Instance.Pars.ValueExists("AutoMatch") && !SystemData.Instance.Pars.ValueExists("AutoKonter"))
            {
                return;
            }
            UserSettingsClass foundUserSettings = null;
            foreach (var bankaccount in bankAccountList)
            {
                try
                {

                    if (!SystemData.Instance.Pars.ValueExists("NoUI"))
                    {
                        // Progress is updated only on every fifth account: with 12 accounts the
                        // text changes at no = 5 and no = 10. The name is cut to 40 characters.
                        // The counter advances only when a UI is shown.
                        if (no % 5 == 0)
                        {
                            InformationForm.SetInfo(string.Format(Properties.Resources.Program_Main_Automerge_konto___0_____1__af_______, bankaccount.Name.SafeSubstring(0, 40), no, antal));
                        }
                        no++;
                    }
                    // The settings found for one account are passed into the call for the next
                    // one. They are looked up again for each account's responsible user.
                    foundUserSettings = FetchBankAccountUserId(bankaccount, userClasses, foundUserSettings);

                    // Matching runs before posting for the same account, and both use the
                    // ActiveUser and UserSettings that FetchBankAccountUserId has just set.
                    HandleAutoMatch(fromDate, toDate, externalAfstemList, bankaccount);

                    HandleAutoKonter(fromDate, toDate, externalAfstemList, bankaccount, foundUserSettings);
                }
                catch (Exception ex)
                {
                    SystemData.Instance.LogHandler.Log(EventLogEntryType.Error, "Account {0} error: {1}", bankaccount.AccountId, ex.Message);
                }
            }
        }

        /// <summary>
        /// Picks the responsible user: AnsvarligId if it is set and non-zero, otherwise
        /// BankLoginOwnerId. A negative id is resolved through the address function. Example: with
        /// AnsvarligId null and BankLoginOwnerId 7, the id is 7; if the active user is 3,
        /// ActiveUser becomes user 7 and that user's settings are loaded. This switches global
        /// state, so it must run before matching or posting the account. The method returns the
        /// AutoKonter settings for that user.
        /// </summary>
        private static UserSettingsClass FetchBankAccountUserId(BankAccount bankaccount, Dictionary<int, UserSettingsClass> userClasses, UserSettingsClass foundUserSettings)
        {
            var id = bankaccount.AnsvarligId ?? 0;
            if (id == 0)
                id = bankaccount.BankLoginOwnerId;


            var ansvarligId = id;
            if (ansvarligId < 0)
            {
                ansvarligId = DbFunctions.GetAnsvarligFromAdressFunction(bankaccount);
            }


            // A null ActiveUser counts as id 0, so an account whose resolved id is also 0 causes
            // no switch or reload.
            if (ansvarligId != (SystemData.Instance.ActiveUser?.UserId ?? 0))
            {
                SystemData.Instance.ActiveUser = SystemData.Instance.UserHandler.GetUserById(ansvarligId);
                SystemData.Instance.UserSettings = new UserSettingsLoader(SystemData.Instance.ValdafenDb).Load(SystemData.Instance.ActiveUser);
            }

            if (SystemData.Instance.Pars.ValueExists("AutoKonter"))
            {
                // TryGetValue sets foundUserSettings to null on a miss, so the value carried over
                // from the previous account is dropped. Without AutoKonter, or with userClasses
                // null, the incoming value is returned unchanged.
                userClasses?.TryGetValue(ansvarligId, out foundUserSettings);
            }

            // When the responsible user has no stored settings, the bank-login owner's settings
            // are tried, provided that owner id is positive.
            if (SystemData.Instance.Pars.ValueExists("AutoKonter") && foundUserSettings == null && bankaccount.BankLoginOwnerId > 0)
            {
                userClasses?.TryGetValue(bankaccount.BankLoginOwnerId, out foundUserSettings);
            }

            return foundUserSettings;
        }

        /// <summary>
        /// Accounts with Manual reconciliation are never posted. Lines are posted only when the
        /// found settings give a positive KladdehovedId; otherwise the transactions are loaded but
        /// nothing is posted, and the finish entry is still logged.
        /// </summary>
        private static void HandleAutoKonter(DateTime fromDate, DateTime toDate, ExternalAccountList externalAfstemtList, BankAccount bankaccount, UserSettingsClass foundUserSettings)
        {
            if (SystemData.Instance.Pars.ValueExists("AutoKonter"))
            {
                if (bankaccount.ReconciliationType == ReconType.Manual)
                {
                    return;
                }
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "Start AutoKonter {0}-{1}", bankaccount.BankCode, bankaccount.AccountNumber);

                var bankTransactionList = new BankTransactionList(SystemData.Instance.ValdafenDb, bankaccount.AccountId, fromDate,
                toDate, Translator.Instance, SystemData.Instance.SystemSetting.HandleDoubleTransactions);
                // The external account is matched by its LinkedAccountId against this bank
                // account's AccountId. It is null when there is no such entry.
                var externalAccount = externalAfstemtList.Find(ea => ea.LinkedAccountId == bankaccount.AccountId);
                var kladdehovedId = foundUserSettings?.KladdehovedId ?? 0;
                if (kladdehovedId > 0)
                    bankTransactionList.BogforAutoLinjer(SystemData.Instance.SystemSetting.BogforAutoRegler, SystemData.Instance.SystemSetting.NoteType, externalAccount, bankaccount, kladdehovedId, foundUserSettings?.DankladdelinIEn ?? false, foundUserSettings?.BankaccountFirst ?? false, foundUserSettings?.EkstraDataAsNote ?? false);

                SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "Finished AutoKonter {0}-{1}", bankaccount.BankCode, bankaccount.AccountNumber);
            }
        }

        /// <summary>
        /// Loads bank transactions and the linked external transactions for the date range, using
        /// the account's own external table names. A merge runs only when both lists are non-empty.
        /// It uses the method and data in SystemSetting; AfstemMetode is cast to AutoafstemMetode,
        /// so a stored value must fit that enum.
        /// </summary>
        private static void HandleAutoMatch(DateTime fromDate, DateTime toDate, ExternalAccountList externalAfstemtList, BankAccount bankaccount)
        {
            if (SystemData.Instance.Pars.ValueExists("AutoMatch"))
            {
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "Start AutoMatch {0}-{1}", bankaccount.BankCode, bankaccount.AccountNumber);

                var bankTransactionList = new BankTransactionList(SystemData.Instance.ValdafenDb, bankaccount.AccountId,
                    fromDate, toDate, Translator.Instance, SystemData.Instance.SystemSetting.HandleDoubleTransactions);
                var externalTransactionList = new ExternalTransactionList(SystemData.Instance.ValdafenDb,
                    bankaccount.LinkedAccountId ?? 0, fromDate, toDate, bankaccount.BenytValuta, true, bankaccount.ExternalTableName, bankaccount.ExternalLinkTableName);
                // If either side is empty there is nothing to pair, so the merge helper is not
                // built. The start and finish entries are still logged.
                if (bankTransactionList.Count > 0 && externalTransactionList.Count > 0)
                {
                    var tmh = new TransactionMergeHelper(externalTransactionList, bankTransactionList, externalAfstemtList);

                    tmh.AutoMergeTransactionsOnAccount(SystemData.Instance.ActiveUser, (AutoafstemMetode)SystemData.Instance.SystemSetting.AfstemMetode,
                        SystemData.Instance.SystemSetting.AfstemMetodeData, false, SystemData.Instance.UserSettings,
                        new CalcMethodParams()
                        {
                            BenytKontoSaldo = SystemData.Instance.SystemSetting.BenytKontoSaldo,
                            SystemSetting = SystemData.Instance.SystemSetting,
                            TilbageforAutoAfstem = SystemData.Instance.SystemSetting.TilbageforAutoAfstem,
                            ExternalTransactionLink = bankaccount.ExternalLinkTableName,
                            ExternalTransactionTable = bankaccount.ExternalTableName

                        });
                }

                SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "Finished AutoMatch {0}-{1}", bankaccount.BankCode, bankaccount.AccountNumber);
            }
        }

        /// <summary>
        /// Tokens are refreshed before synchronizing so the fetch runs with current access.
        /// Reserved entries are requested only when the ReserveredePoster setting is off. The
        /// Forced switch is passed through. After the fetch, manual files are read, and manual
        /// accounts with import type 15 are updated through BoligHelper from fromDate.
        /// </summary>
        private static void HandleAutoFetch(ViiaApi viiaApi, DateTime fromDate, BankAccountList bankAccountList)
        {
            if (!SystemData.Instance.Pars.ValueExists("AutoFetch"))
                return;

            SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "AutoFetch Start");
            viiaApi.RefreshAllTokens(null);

            SystemData.Instance.LogHandler.LogDebug("SynchronizeDataFromViiaDataByGroupFromViia 1");
            viiaApi.SynchronizeDataFromViiaDataByGroupFromViia(fromDate, null, !SystemData.Instance.SystemSetting.ReserveredePoster, SystemData.Instance.Pars.ValueExists("Forced"), Translator.Instance, SystemData.Instance.SystemSetting.HandleDoubleTransactions, SystemData.Instance.SystemSetting.AutoMarkLevels, SystemData.Instance.SystemSetting.SmartFetch);

            SystemData.Instance.LogHandler.LogDebug("SynchronizeDataFromViiaDataByGroupFromViia manualFiles");
            new ReadManualFiles(SystemData.Instance.ValdafenDb, bankAccountList.GetBankAccountId).ReadFiles(Translator.Instance);


            var bankAccounts = bankAccountList
               .Where(c => c.IsManual && c.ImportType == 15)
               .ToList();

            if (bankAccounts.Any())
            {
                foreach (var bankaccount in bankAccounts)
                {
                    BoligHelper.UpdateDsBankAccountFromBririZa(bankaccount, fromDate);
                }
            }

            SystemData.Instance.LogHandler.LogDebug("SynchronizeDataFromViiaDataByGroupFromViia done");

            SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "AutoFetch Done");
        }

        /// <summary>
        /// Convert.ToInt32 throws on text that is not a number. That ends startup through Main's
        /// catch before any auto work runs.
        /// </summary>
        private static void HandleListenPort()
        {
            if (SystemData.Instance.Pars.ValueExists("ListenPort"))
                SystemData.Instance.RedirectPort = Convert.ToInt32(SystemData.Instance.Pars.Value("ListenPort"));
        }

        /// <summary>
        /// A result other than Ok always produces the message, as a failure audit without a UI or
        /// as a dialog with a UI. Only DbShouldUpgrade and ClientShouldUpgrade return true and stop
        /// Main; other non-Ok levels continue after the message. In the dialog, OK opens the
        /// download site.
        /// </summary>
        private static bool HandleVersionCheck(VersionValidateData versionsinfo)
        {
            if (versionsinfo.VersionOk == VersionOklevel.Ok)
                return false;

            var message = string.Format(Properties.Resources.Program_Main_WrongVersion, versionsinfo.DbVersion, versionsinfo.MyVersion);
            if (SystemData.Instance.Pars.ValueExists("NoUI"))
            {
                SystemData.Instance.LogHandler.Log(EventLogEntryType.FailureAudit, message);
            }
            else
            {
                // The info form is active only on the auto path with the OpenApi license;
                // otherwise the splash screen is the open start form. Whichever is open is closed
                // so the dialog is not covered.
                if (!SystemData.Instance.Pars.ValueExists("NoUI") &&
                    (SystemData.Instance.Pars.ValueExists("AutoFetch") ||
                    SystemData.Instance.Pars.ValueExists("AutoMatch") ||
                    SystemData.Instance.Pars.ValueExists("AutoKonter")) && SystemData.Instance.HasLicense(BankafstemningEnum.LicensType.OpenApi))
                {
                    InformationForm.CanClose = true;
                    InformationForm.Close();
                }
                else
                {
                    SplashForm.Close();
                }
                var myDialog = new BankAfstemningDialog(Properties.Resources.Program_Main_Versionforkert, message, SystemData.Instance.ProgramLicens)
                { OkText = Properties.Resources.Program_Main_Go_to_Downloads };

                myDialog.ShowDialog();

                if (!myDialog.Cancelpressed)
                {
                    UiHelper.ProcessStarter.Start(SystemData.Instance.DownloadSiteUrl, false);
                }
            }

            if (versionsinfo.VersionOk == VersionOklevel.DbShouldUpgrade || versionsinfo.VersionOk == VersionOklevel.ClientShouldUpgrade)
                return true;

            return false;
        }

        /// <summary>
        /// Runs only when the VersionLock setting is on. In this mode a mismatch shows a dialog
        /// with just a close button. Without a UI, a mismatch is only logged and the method returns
        /// false, so startup goes on. With a UI, it returns true for DbShouldUpgrade or
        /// ClientShouldUpgrade after the dialog closes.
        /// </summary>
        private static bool HandleVersionLock()
        {
            if (!SystemData.Instance.SystemSetting.VersionLock)
                return false;

            var versionsinfo = ValidateVersionUtil.ValidateVersion(SystemData.Instance.ValdafenDb, false);
            if (versionsinfo.VersionOk == VersionOklevel.Ok)
                return false;


            var message = string.Format(Properties.Resources.Program_Main_WrongVersionUpgrade, versionsinfo.MyVersion, versionsinfo.DbVersion);
            if (SystemData.Instance.Pars.ValueExists("NoUI"))
            {
                SystemData.Instance.LogHandler.Log(EventLogEntryType.FailureAudit, message);
            }
            else
            {
                if (!SystemData.Instance.Pars.ValueExists("NoUI") &&
                    (SystemData.Instance.Pars.ValueExists("AutoFetch") ||
                    SystemData.Instance.Pars.ValueExists("AutoMatch") ||
                    SystemData.Instance.Pars.ValueExists("AutoKonter")) && SystemData.Instance.HasLicense(BankafstemningEnum.LicensType.OpenApi))
                {
                    InformationForm.CanClose = true;
                    InformationForm.Close();
                }
                else
                {
                    SplashForm.Close();
                }
                var myDialog = new BankAfstemningDialog(Properties.Resources.Program_Main_Versionforkert, message, SystemData.Instance.ProgramLicens)
                { ShowOkButton = false, CancelText = Properties.Resources.Program_Main_Luk };

                myDialog.ShowDialog();
                if (versionsinfo.VersionOk == VersionOklevel.DbShouldUpgrade || versionsinfo.VersionOk == VersionOklevel.ClientShouldUpgrade)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Marks the end of the auto work in the info form and lets it close. Without a UI there is
        /// no form to update.
        /// </summary>
        private static void StartupSyncDone()
        {
            if (!SystemData.Instance.Pars.ValueExists("NoUI"))
            {
                InformationForm.SetInfo(Properties.Resources.Program_Main_done);
                InformationForm.CanClose = true;
                InformationForm.Close();
            }
        }

        /// <summary>
        /// With NoMain, the run ends after any auto work without a login. The username and password
        /// switches default to empty strings. Only result 0 from ValidateLogin continues to the
        /// main window, result 1 ends quietly, result 2 reports a failed logon, and any other value
        /// reports that the password could not be checked.
        /// </summary>
        private static void ShowMainProgram()
        {
            if (SystemData.Instance.Pars.ValueExists("NoMain"))
                return;

            SystemData.Instance.UsdServerHandler = new UsdServer(SystemData.Instance.DbId);

            var password = string.Empty;
            var username = string.Empty;
            if (SystemData.Instance.Pars.ValueExists("username"))
                username = SystemData.Instance.Pars.Value("username");
            if (SystemData.Instance.Pars.ValueExists("password"))
                password = SystemData.Instance.Pars.Value("password");

            switch (LicenseCheck.ValidateLogin(username, password))
            {
                case 0:
                    // SetLanguage loads the user's settings and culture before any main-window
                    // text is created. HandlePreRelease needs those UserSettings and ActiveUser.
                    SetLanguage();
                    HandlePreRelease();
                    SystemData.Instance.GetGlobalSettings();

                    WindowsNotificationClass = new NotificationClass("bankafstemning", SystemData.Instance.ProgramIconBase64);

                    if (SystemData.Instance.Pars.ValueExists("readonly"))
                        SystemData.Instance.ActiveUser.UserType = 4;

                    SetInfo(Properties.Resources.Program_Main_Starter_hovedprogram___);
                    // The main form starts hidden. Application.Run blocks until that form closes,
                    // and then Main finishes.
                    Application.Run(new MainForm { Visible = false });
                    break;
                case 1:
                    break;
                case 2:
                    Dialogs.ErrorBox(Properties.Resources.Program_Main_Kunne_ikke_logge_on, Properties.Resources.Program_Main_Logon);
                    break;
                default:
                    Dialogs.ErrorBox(Properties.Resources.Program_Main_Kunne_ikke_checke_password, Properties.Resources.Program_Main_Fejl);
                    break;
            }
        }

        /// <summary>
        /// Also reloads UserSettings for the current ActiveUser. If the settings load as null, the
        /// culture is left as it is. An empty language is filled from the UI culture if its name is
        /// exactly "da" or "en", else "da". Example: en-US stores "da". That choice is not applied
        /// to the thread in this call. A stored language is applied with GetCultureInfo, which
        /// throws for a name it does not know.
        /// </summary>
        public static void SetLanguage()
        {
            SystemData.Instance.UserSettings = new UserSettingsLoader(SystemData.Instance.ValdafenDb).Load(SystemData.Instance.ActiveUser);
            if (SystemData.Instance.UserSettings == null)
                return;

            if (string.IsNullOrWhiteSpace(SystemData.Instance.UserSettings.Language))
            {
                var cultureName = Thread.CurrentThread.CurrentUICulture.Name;
                SystemData.Instance.UserSettings.Language = SupportedLanguages.Contains(cultureName) ? cultureName : "da";
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(SystemData.Instance.UserSettings.Language);
            }
        }

        /// <summary>
        /// Opens and closes the connection once to prove the database can be reached. The error is
        /// always logged; the dialog appears only with a UI. Any failure returns false.
        /// </summary>
        private static bool TestConnection()
        {
            try
            {
                SystemData.Instance.ValdafenDb.DbConnection.Open();
                SystemData.Instance.ValdafenDb.DbConnection.Close();
                return true;
            }
            catch (Exception ex)
            {
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Error, Properties.Resources.Program_TestConnection_Kunne_ikke_forbinde_til_valgt_database + ": " + WinApiHelper.FlattenException(ex));
                if (!SystemData.Instance.Pars.ValueExists("NoUI"))
                    Dialogs.ErrorBox(Properties.Resources.Program_TestConnection_Kunne_ikke_forbinde_til_valgt_database, Properties.Resources.Program_Main_Fejl);
            }
            return false;
        }


        /// <summary>
        /// Both start forms are created on demand by ShowStartInfoForm and stay set afterwards.
        /// Each is shown only when a UI is allowed.
        /// </summary>
        public static BankAfstemningSplashScreen SplashForm { get; set; }
        public static AutoFetchInfo InformationForm { get; set; }

        /// <summary>
        /// Creates only the form for the current StartState, and only once. Later calls reuse the
        /// existing instance, so repeated SetInfo calls update one form instead of opening new
        /// ones.
        /// </summary>
        public static void ShowStartInfoForm()
        {
            if (SystemData.Instance.StartState == BankafstemningEnum.StartStates.MainForm)
            {
                if (SplashForm == null)
                {
                    SplashForm = new BankAfstemningSplashScreen(Properties.Resources.Program_ShowStartInfoForm_Bankafstemning, Properties.Resources.Program_Main_Starter___, SystemData.Instance.ProgramLicens);
                    if (!SystemData.Instance.Pars.ValueExists("NoUI"))
                        SplashForm.Show();
                }
            }
            else if (SystemData.Instance.StartState == BankafstemningEnum.StartStates.AutoSync)
            {
                if (InformationForm == null)
                {
                    InformationForm = new AutoFetchInfo();

                    if (!SystemData.Instance.Pars.ValueExists("NoUI"))
                        InformationForm.Show();
                }
            }
        }

        /// <summary>
        /// Ensures the matching start form exists, then routes the text to it. In MainForm state,
        /// the splash screen is shown again on each call unless NoUI is set.
        /// </summary>
        public static void SetInfo(string info)
        {
            ShowStartInfoForm();
            if (SystemData.Instance.StartState == BankafstemningEnum.StartStates.AutoSync)
            {
                InformationForm.SetInfo(info);
            }
            else if (SystemData.Instance.StartState == BankafstemningEnum.StartStates.MainForm)
            {
                SplashForm.StatusText = info;
                if (!SystemData.Instance.Pars.ValueExists("NoUI"))
                    SplashForm.Show();
            }
        }

        /// <summary>
        /// Set only after a successful login in ShowMainProgram. Until then it stays null.
        /// </summary>
        public static NotificationClass WindowsNotificationClass { get; set; }

        /// <summary>
        /// Used by SetLanguage: only UI cultures whose name exactly equals one of these entries are
        /// kept as the user's language.
        /// </summary>
        private static readonly List<string> SupportedLanguages = new List<string> { "da", "en" };

    }
}
