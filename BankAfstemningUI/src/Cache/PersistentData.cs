/*
 * Keeps the reconciliation UI's shared state in one static class: the reconciliation and report
 * date ranges, the loaded bank and external account lists, transaction lists, page and control
 * references, display flags, and small helpers for help files, layouts, messages and text.
 * ReLoadVisibleBankAccountList fills the visible bank accounts and moves the LinkedIdChanged
 * handler onto the accounts it holds. LoadExternalAfstemAccountList reads matched accounts for the
 * current reconciliation dates and then refreshes a report copy of that list. SetAfstemt and
 * SetGodKendt push a status change to several of these lists by AccountId so that each view shows
 * the same values. Set the dates, for example with Dates, before loading the external lists, and
 * load ExternalAfstemAccountList before calling GetEmptyExternalAccountList.
 */
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.BackgroundWorkers;
using BankAfstemningUI.Components;
using BankAfstemningUI.Database;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.Pages;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using KonvToolbox;
using KonvUiToolbox;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ApiGateway;
using KonvBririZaToolbox.Kode;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using BankAfstemning.Utility;
using BankAfstemningUI.Properties;
using System.Net;
using System.Diagnostics;
using BankAfstemning.Report;
using System.Data;

namespace BankAfstemningUI.Cache
{
    public static class PersistentData
    {
        /// <summary>
        /// Backing fields for the reconciliation period. They are written only through
        /// AfstemFromDate and AfstemToDate, which pass each value through MakeValidFirstDate.
        /// </summary>
        private static DateTime _afstemFromDate;
        private static DateTime _afstemToDate;

        /// <summary>
        /// Backing fields for the report period. They are kept apart from the reconciliation period
        /// so the report page can use its own range.
        /// </summary>
        private static DateTime _reportFromDate;
        private static DateTime _reportToDate;

        /// <summary>
        /// Number format for amounts: group separators and exactly two decimals, so 1234.5 becomes
        /// 1,234.50 in a culture that uses a comma for grouping. The actual separators come from
        /// the current culture.
        /// </summary>
        public const string BelobFormat = "#,##0.00";
        /// <summary>
        /// Prefix for legacy layout file names in DoHandleLayout. For example, grid "Accounts" maps
        /// to the file V1Accounts.lay under FilePath.
        /// </summary>
        public const string LayoutVersion = "V1";

        public static PageReport ReportPage { get; set; }

        public static PageAccounts AccountsPage { get; set; }

        public static BankAccountList VisibleBankAccountList { get; private set; }

        /// <summary>
        /// The handler is removed from the current list's accounts before the list may be replaced,
        /// and reattached in finally to whatever list is current. This keeps one subscription per
        /// account even when GetBankAccounts throws, and without the removal a reload would
        /// subscribe the handler a second time.
        /// </summary>
        public static void ReLoadVisibleBankAccountList(bool createNew, EventHandler<Tuple<int?, int?>> function,
            bool showAll = false, bool ignoreUser = true)
        {
            RemoveChangeEvent(function);
            try
            {
                if (createNew)
                {
                    VisibleBankAccountList = new BankAccountList(SystemData.Instance.ValdafenDb);
                }
                // When createNew is false and no list was ever created, the null-conditional skips
                // loading and the method only detaches and reattaches nothing.
                VisibleBankAccountList?.GetBankAccounts(SystemData.Instance.ActiveUser, SystemData.Instance.UserSettings,
                    SystemData.Instance.SystemSetting.AdressFunctions, SystemData.Instance.TagIdList, showAll,
                    ignoreUser);
            }
            finally
            {
                AttachChangeEvent(function);
            }
        }

        public static FullExternalAccountList AllExternalAccounts { get; private set; }

        /// <summary>
        /// Loads the full external account list, with true as its third argument.
        /// IdToExternalAccount, SetAfstemt and SetGodKendt search this list by AccountId.
        /// </summary>
        public static void LoadFullExternalAccountList()
        {
            AllExternalAccounts = new FullExternalAccountList(SystemData.Instance.ValdafenDb,
                                                              SystemData.Instance.SystemSetting.AdressFunctions,
                                                              true);
        }


        public static ExternalAccountList ExternalBankAccountList { get; private set; }

        /// <summary>
        /// Reads the current AfstemFromDate and AfstemToDate, so those dates must be set before
        /// this call.
        /// </summary>
        public static void LoadExternalBankAccountList()
        {
            ExternalBankAccountList = new ExternalAccountList(SystemData.Instance.ValdafenDb,
                                                              SystemData.Instance.SystemSetting.AdressFunctions,
                                                              AfstemFromDate,
                                                              AfstemToDate);
        }

        public static void ResetAccInfoMessage()
        {
            AccInfoMessageGroupList.Clear();
        }

        /// <summary>
        /// With reset true, earlier groups are cleared first, so afterwards only this group is
        /// held. The message is inserted with the current time in the UI culture, and a
        /// notification then tells listeners whether any groups remain.
        /// </summary>
        public static void AddToAccInfoMessage(UserMessages messages, string title, bool reset = false)
        {
            if (reset)
            {
                AccInfoMessageGroupList.Clear();

            }

            AccInfoMessageGroupList.Insert(title, DateTime.Now.ToString(CultureInfo.CurrentUICulture), messages);

            InternalMessageHandler.AddMessage(new InternalMessage
            {
                MessageType = InternalMessageType.InfoMessages,
                BoolMessage = AccInfoMessageGroupList.Any()
            });
        }

        public static ExternalAccountList ExternalAfstemAccountList { get; private set; }

        /// <summary>
        /// Builds the list for the current reconciliation dates, fetches the matched accounts using
        /// the given calculation parameters, then replaces the report copy so the report page
        /// starts from the same data.
        /// </summary>
        public static void LoadExternalAfstemAccountList(CalcMethodParams calcMethodParams)
        {
            ExternalAfstemAccountList = new ExternalAccountList(SystemData.Instance.ValdafenDb)
            {
                FromDate = AfstemFromDate,
                ToDate = AfstemToDate
            };

            ExternalAfstemAccountList.GetMatchedExternalAccounts(SystemData.Instance.ActiveUser,
                                                                 SystemData.Instance.SystemSetting.AdressFunctions,
                                                                 calcMethodParams);

            ReportCloneExternalAfstemAccountList();
        }

        public static ExternalAccountList ReportExternalAccountList { get; private set; }

        /// <summary>
        /// Reads ExternalAfstemAccountList directly, so calling this before
        /// LoadExternalAfstemAccountList throws a NullReferenceException.
        /// </summary>
        public static void ReportCloneExternalAfstemAccountList()
        {
            ReportExternalAccountList = ExternalAfstemAccountList.Clone(true);
        }

        public static ExternalAccountList GetUnMergedAccountList()
        {
            // Passes a null id list and false to the constructor and does no further loading here.
            var unMergedAccountList = new ExternalAccountList(SystemData.Instance.ValdafenDb, (List<int>)null, false);

            return unMergedAccountList;
        }

        /// <summary>
        /// Copies its dates from the loaded ExternalAfstemAccountList, so that list must exist.
        /// GetEmptyExternalAccountList2 instead uses the current AfstemFromDate and AfstemToDate,
        /// which differ from these if the dates changed after the last load.
        /// </summary>
        public static ExternalAccountList GetEmptyExternalAccountList()
        {
            var emptyExternalAccountList = new ExternalAccountList(SystemData.Instance.ValdafenDb)
            {
                FromDate = ExternalAfstemAccountList.FromDate, ToDate = ExternalAfstemAccountList.ToDate
            };

            return emptyExternalAccountList;
        }

        public static ExternalAccountList GetEmptyExternalAccountList2()
        {
            var emptyExternalAccountList = new ExternalAccountList(SystemData.Instance.ValdafenDb)
            {
                FromDate = AfstemFromDate, ToDate = AfstemToDate
            };

            return emptyExternalAccountList;
        }

        /// <summary>
        /// Together with AfstemChosenAccount, this decides AccountAndTransactionsSelected and
        /// SelectedAndAllowed.
        /// </summary>
        public static BankTransactionList BankTransactionList { get; set; }
        public static ExternalTransactionList ExternalTransactionList { get; set; }

        public static TransactionMergeHelper TransactionMergeHelper { get; set; }

        /// <summary>
        /// Account currently chosen for reconciliation. The transaction list helpers, the table
        /// name helpers and GetAccountTitle read it.
        /// </summary>
        public static ExternalAccount AfstemChosenAccount { get; set; }
        public static ExternalAccount AfstemChosenRapAccount { get; set; }


        public static RapportData Rapportdata { get; set; }

        public static KontoInfoUc KontoInfoUc { get; set; }
        public static KontoInfoUc KontoInfoEaUc { get; set; }
        public static KontoInfoUc KontoInfoEa1Uc { get; set; }
        public static SupportUc Support { get; set; }

        public static BackgroundWorkerHandlers BackGroundWorkerHandler { get; set; }

        public enum Pages
        {
            Start,
            Accounts,
            ReConciliate,
            Report,
            UserSettings,
            Settings,
            FaqPage,
            Support,
            None
        }

        public static ExternalBrowserAddAccount ExternalBrowserAddAccount { get; set; }

        /// <summary>
        /// Created once and get-only, so every caller posts to the same handler instance.
        /// </summary>
        public static MessageHandler InternalMessageHandler { get; } = new MessageHandler();

        public static DateTime StartTimeExternalBrowserAddAccount { get; set; }

        public static SystemSettingsUc SystemSettingsUc { get; set; }

        public static WebBrowserUc FaqBrowser { get; set; }

        public static UcDialog UserDialog { get; set; }

        public static QuickSearchUc QuickSearch { get; set; }

        public static RepositoryItemSearchLookUpEdit LikvidKontoLookup { get; set; }

        /// <summary>
        /// Get-only shared list. ResetAccInfoMessage, AddToAccInfoMessage and ShowError clear it or
        /// insert into it, but never replace it.
        /// </summary>
        public static InfoMessageGroupList AccInfoMessageGroupList { get; } = new InfoMessageGroupList();

        public static GridLayoutHelper GridLayoutHelper { get; set; } = new GridLayoutHelper();

        /// <summary>
        /// Starts at -1, which holds until code assigns a finance unit.
        /// </summary>
        public static int LastUsedFinanceUnit { get; set; } = -1;

        public static string Lastart { get; set; } = "";

        public static ColumnsCreator ColumnsCreator { get; set; } = new ColumnsCreator();

        /// <summary>
        /// Built once from the primary screen's bounds when the class is first used. A later screen
        /// change is not picked up unless the property is reassigned.
        /// </summary>
        public static Responsive Responsive { get; set; } = new Responsive(Screen.PrimaryScreen.Bounds);

        public static bool AccountsHandleReady { get; set; } = false;
        public static bool AfstemAccountsHandleReady { get; set; } = false;
        public static bool ReportAccountsHandleReady { get; set; } = false;

        public static bool LoadingLayouts { get; set; }

        /// <summary>
        /// True only when a bank transaction list and a chosen account both exist and the active
        /// user is not read-only.
        /// </summary>
        public static bool SelectedAndAllowed()
        {
            if (!AccountAndTransactionsSelected)
            {
                return false;
            }

            return !SystemData.Instance.ActiveUser.IsReadonly;
        }

        public static bool AccountAndTransactionsSelected
        {
            get
            {
                if (BankTransactionList == null)
                {
                    return false;
                }

                return AfstemChosenAccount != null;
            }
        }

        /// <summary>
        /// Unlike SelectedAndAllowed, this checks ExternalTransactionList rather than
        /// BankTransactionList, together with the chosen account and the user's read-only flag.
        /// </summary>
        public static bool ChosenAllowed()
        {
            if (AfstemChosenAccount == null)
            {
                return false;
            }

            if (ExternalTransactionList == null)
            {
                return false;
            }

            return !SystemData.Instance.ActiveUser.IsReadonly;
        }

        public static bool HasNormalLicense()
        {
            return SystemData.Instance.HasLicense(BankafstemningEnum.LicensType.Normal);
        }

        public static string FilePath { get; set; }

        public static Stream OldLayout { get; set; }

        public static StartPageUc StartPage { get; set; }

        public static AccountMergeHelper AccountMergeHelper { get; set; }

        public static ViiaApi BankDataApi { get; set; }

        /// <summary>
        /// Passes VisibleBankAccountList as it stands at call time, so load that list first.
        /// </summary>
        public static void CreateBankDataApi()
        {
            BankDataApi = new ViiaApi(SystemData.Instance.ValdafenDb,
                                    SystemData.Instance.ActiveUser,
                                    VisibleBankAccountList,
                                    SystemData.Instance.ViiaClientId,
                                    SystemData.Instance.ViiaClientSecret,
                                    SystemData.Instance.ServiceDetaljer,
                                    SystemData.Instance.UseTestApi,
                                    SystemData.Instance.ProductionApiUrl,
                                    SystemData.Instance.SandBoxApiUrl,
                                    SystemData.Instance.RedirectUrl,
                                    SystemData.Instance.RedirectPort);
        }

        public static List<Kode> LikvidStatusList { get; set; }

        /// <summary>
        /// Each assigned value passes through MakeValidFirstDate, so the value read back can differ
        /// from the one assigned. The other three date properties work the same way.
        /// </summary>
        public static DateTime AfstemFromDate
        {
            get { return _afstemFromDate; }
            set { _afstemFromDate = value.MakeValidFirstDate(); }
        }

        public static DateTime AfstemToDate
        {
            get { return _afstemToDate; }
            set { _afstemToDate = value.MakeValidFirstDate(); }
        }

        public static DateTime ReportFromDate
        {
            get { return _reportFromDate; }
            set { _reportFromDate = value.MakeValidFirstDate(); }
        }

        public static DateTime ReportToDate
        {
            get { return _reportToDate; }
            set { _reportToDate = value.MakeValidFirstDate(); }
        }

        /// <summary>
        /// Fills both the reconciliation and report ranges from the same DataHelper defaults, so
        /// both pages start on identical periods.
        /// </summary>
        public static void Dates()
        {
            AfstemFromDate = DataHelper.GetFromDate();
            AfstemToDate = DataHelper.GetToDate();
            ReportFromDate = DataHelper.GetFromDate();
            ReportToDate = DataHelper.GetToDate();
        }

        public static bool InAutoSelectMode { get; set; }

        public static bool IsRefreshing { get; set; }
        public static int IsRefreshingSelectedId { get; set; }

        public static bool ProgramHide { get; set; }

        public static bool FirstRapPage { get; set; }

        public static bool ShowAfstemteAccounts { get; set; }
        public static bool ShowAfstemteTransactions { get; set; }
        public static bool ShowSkalIkkeAfstemmesTransactions { get; set; }
        public static bool ShowTilbageForteTransactions { get; set; }
        public static bool ShowDupleTransactions { get; set; }
        public static bool ShowFormerTransactions { get; set; }
        public static bool ShowDuplicates { get; set; }

        public static bool InReportAutoSelect { get; set; }
        public static bool ShowSkalIkkeAfstemmesTransactionsReport { get; set; }
        public static bool ShowTilbageForteTransactionReport { get; set; }
        public static bool ShowAfstemteTransactionReport { get; set; }
        public static bool ShowFormerTransactionsReport { get; set; }

        public static bool FirstShow { get; set; } = true;
        public static bool FirstTime { get; set; } = true;

        public static bool AllowShowDisplay { get; set; }

        /// <summary>
        /// Returns the visible bank account whose AccountId equals the external account's
        /// LinkedAccountId. A null externalAccount makes the predicate false for every element, so
        /// it behaves like no match.
        /// </summary>
        public static BankAccount ExternalAccountToLinkedBankAccount(ExternalAccount externalAccount)
        {
            return VisibleBankAccountList.Find(b => (externalAccount != null) &&
                                                    (b.AccountId == externalAccount.LinkedAccountId));
        }

        /// <summary>
        /// Does nothing when no list is loaded. Only accounts in the current list get the handler.
        /// </summary>
        public static void AttachChangeEvent(EventHandler<Tuple<int?, int?>> function)
        {
            if (VisibleBankAccountList == null)
            {
                return;
            }

            foreach (var bankAccount in VisibleBankAccountList)
            {
                bankAccount.LinkedIdChanged += function;
            }
        }

        /// <summary>
        /// Removing a handler that was never attached is harmless for a C# event, so
        /// ReLoadVisibleBankAccountList can call this unconditionally.
        /// </summary>
        public static void RemoveChangeEvent(EventHandler<Tuple<int?, int?>> function)
        {
            if (VisibleBankAccountList == null)
            {
                return;
            }

            foreach (var bankAccount in VisibleBankAccountList)
            {
                bankAccount.LinkedIdChanged -= function;
            }
        }

        /// <summary>
        /// Searches ExternalAfstemAccountList by LinkedAccountId. A null id matches an account
        /// whose LinkedAccountId is also null.
        /// </summary>
        public static ExternalAccount BankAccountIdToExternalAccount(int? id)
        {
            return ExternalAfstemAccountList.Find(ea => ea.LinkedAccountId == id);
        }

        public static ExternalAccount IdToExternalAccount(int? id)
        {
            return AllExternalAccounts.Find(ea => ea.AccountId == id);
        }

        /// <summary>
        /// Runs two optional checks in order. If the bank-item check is enabled and finds old
        /// transactions, the result is true; a null account uses linked id 0. Otherwise the result
        /// comes from the finance-item check, or is false when that check is disabled.
        /// </summary>
        public static bool HasBankAccountOldTransactions(ExternalAccount id, DateTime fromDate)
        {
            if (SystemData.Instance.SystemSetting.CheckGamleBankPoster)
            {
                var bankAccountList = new BankAccountList();
                if (bankAccountList.HasOldTransactions(SystemData.Instance.ValdafenDb, id?.LinkedAccountId ?? 0, fromDate))
                {
                    return true;
                }
            }

            return SystemData.Instance.SystemSetting.CheckGamleFinansPoster &&
                   new ExternalAccountList().HasOldTransactions(SystemData.Instance.ValdafenDb, id,
                        fromDate, SystemData.Instance.GetBaseDateFromDate());
        }

        /// <summary>
        /// Fills placeholders in the configured accept text, falling back to a resource text when
        /// the setting is blank. {d} and {t} become reportToDate's short date and time, {b} the
        /// user's initials, and {sb} and {su} the bank and bookkeeping balances formatted with
        /// BelobFormat. A null balance counts as 0, so "{sb}" with saldoBank 1500 gives 1,500.00.
        /// </summary>
        public static string GetAcceptNote(DateTime reportToDate, decimal? saldoBookKeeping, decimal? saldoBank)
        {
            var acceptText = SystemData.Instance.SystemSetting.AcceptText;
            if (string.IsNullOrWhiteSpace(acceptText))
                acceptText = Resources.MainForm_GetAcceptNote_Bankenstemmerdefault;

            if (acceptText.Contains("{d}"))
                acceptText = acceptText.Replace("{d}", reportToDate.ToShortDateString());

            if (acceptText.Contains("{t}"))
                acceptText = acceptText.Replace("{t}", reportToDate.ToShortTimeString());

            if (acceptText.Contains("{b}"))
                acceptText = acceptText.Replace("{b}", SystemData.Instance.ActiveUser.UserInit);

            if (acceptText.Contains("{sb}"))
            {
                var saldoB = (saldoBank ?? 0).ToString(BelobFormat);
                acceptText = acceptText.Replace("{sb}", saldoB);
            }
            if (acceptText.Contains("{su}"))
            {
                var saldoU = (saldoBookKeeping ?? 0).ToString(BelobFormat);
                acceptText = acceptText.Replace("{su}", saldoU);
            }

            return acceptText;
        }

        /// <summary>
        /// Lowercases before taking the extension, so ".PDF" also matches. Any exception, for
        /// example from a null argument, yields false.
        /// </summary>
        private static bool IsDocument(string file)
        {
            try
            {
                var extentions = new List<string>
                {
                    ".pdf",
                    ".docx",
                    ".doc"
                };

                var extentionToCheck = Path.GetExtension(file.ToLower());
                return extentions.Contains(extentionToCheck);
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Document links are downloaded into a local file and opened from there; any other value
        /// goes straight to Process.Start. Deleting an existing copy first means the File.Exists
        /// check afterwards only sees a file from this download. If the file is still missing, the
        /// original link is opened instead.
        /// </summary>
        public static void ShowHelpFile(string help)
        {
            if (IsDocument(help))
            {
                // Download
                PathHelper.DataPath("Bankafstemning");
                var fileName = Path.GetFileName(help);
                var filePath = PathHelper.MakeValidFilename("BankAfstemning", fileName);

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                using (var webClient = new WebClient())
                {
                    webClient.DownloadFile(help, filePath);
                }

                Process.Start(File.Exists(filePath) ? filePath : help);
                return;
            }

            Process.Start(help);
        }

        public static void CallHelp()
        {
            var first = true;
            try
            {
                var fv = Assembly.GetEntryAssembly()?.GetName().Version;
                if (fv != null)
                {
                    var version = fv.Major + "." + fv.Minor + "." + fv.Build;
                    if (!String.IsNullOrWhiteSpace(version))
                    {
                        ShowHelpFile(string.Format(SystemData.Instance.DokumentUrl, version));
                        first = false;
                    }
                }
            }
            catch
            {
            }

            if (first)
                ShowHelpFile(SystemData.Instance.DefaultDokumentUrl);
        }

        /// <summary>
        /// Joins the labels of the enabled save options with commas and no spaces. With the first
        /// and third options on, the result is "label1,label3"; with none on, it is an empty
        /// string.
        /// </summary>
        public static string HvorTekst()
        {
            var where = string.Empty;
            if (SystemData.Instance.SystemSetting.GemPaaLikvidKonto)
            {
                where += Resources.MainForm_HvorTekst_Likvidkonto;
            }

            if (SystemData.Instance.SystemSetting.GemPaaEjendom)
            {
                where += (!string.IsNullOrEmpty(where) ? "," : "") + Resources.MainForm_HvorTekst_Ejendom;
            }

            if (SystemData.Instance.SystemSetting.GemPaaFinansenhed)
            {
                where += (!string.IsNullOrEmpty(where) ? "," : "") + Resources.MainForm_HvorTekst_Finansenhed;
            }

            return where;
        }

        /// <summary>
        /// Uses the full four-part entry assembly version and adds the Plus suffix only when a
        /// normal license is present.
        /// </summary>
        public static string GetVersionText()
        {
            var assemblyName = Assembly.GetEntryAssembly()?.GetName().Version.ToString();
            return HasNormalLicense() ? "Ver." + assemblyName + " (Plus)" : "Ver." + assemblyName;
        }

        /// <summary>
        /// Chooses the sandbox or production URL from UseTestApi. When a standard mail is set, one
        /// trailing slash is dropped and an email query is appended, so "base/" becomes
        /// "base?email=value".
        /// </summary>
        public static string GetHubUrl()
        {
            var url = SystemData.Instance.UseTestApi ? SystemData.Instance.SandBoxUrl : SystemData.Instance.ProductionUrl; ;

            if (String.IsNullOrWhiteSpace(SystemData.Instance.SystemSetting.StandardMail))
                return url;

            if (url.EndsWith("/"))
            {
                url = url.Substring(0, url.Length - 1);
            }

            url += $"?email={SystemData.Instance.SystemSetting.StandardMail}";

            return url;
        }

        /// <summary>
        /// Builds a two-item tooltip: a title item followed by the body text indented by 6.
        /// </summary>
        public static SuperToolTip CreateSuperToolTip(string title, string text)
        {
            var toolTip = new SuperToolTip();

            var toolTipItem1 = new ToolTipTitleItem();
            var toolTipItem2 = new ToolTipItem();

            toolTipItem1.Text = title;

            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = text;

            toolTip.Items.Add(toolTipItem1);
            toolTip.Items.Add(toolTipItem2);

            return toolTip;
        }

        public static string GetSubstring(BankAccount bac)
        {
            return bac.IsManual ? Resources.MainForm_GetSubstring_importeret_pr__ : Resources.MainForm_GetSubstring_hentet_d_;
        }

        /// <summary>
        /// Uses a new RichTextBox to turn plain text into RTF markup. A new control is created on
        /// each call.
        /// </summary>
        public static string MakeRtfText(string input)
        {
            return new RichTextBox { Text = input }.Rtf;
        }

        /// <summary>
        /// Reads AfstemChosenAccount without a null check, so an account must be chosen first.
        /// </summary>
        public static string GetAccountTitle()
        {
            return string.Format(Resources.MainForm_SetAccountLabel_Konto, AfstemChosenAccount.Name.FixLineEndings(), AfstemChosenAccount.FinSelskabNr,
                                                            AfstemChosenAccount.FinSelskabsNavn, AfstemChosenAccount.Art);
        }

        /// <summary>
        /// Creates the list only when none exists. To load other dates, set BankTransactionList to
        /// null first.
        /// </summary>
        public static void EnsureBankTransactionList(DateTime fromDate, DateTime toDate)
        {
            if (BankTransactionList == null)
            {
                BankTransactionList = CreateBankTransactionList(fromDate,
                                                                toDate,
                                                                SystemData.Instance.SystemSetting
                                                                          .HandleDoubleTransactions);
            }
        }

        /// <summary>
        /// An account without a linked bank account is loaded with id 0.
        /// </summary>
        public static BankTransactionList CreateBankTransactionList(DateTime fromDate, DateTime toDate,
                                                                    bool handleDoubleTransactions)
        {
            return CreateBankTransactionList(AfstemChosenAccount.LinkedAccountId ?? 0,
                                             fromDate,
                                             toDate,
                                             handleDoubleTransactions);
        }

        public static BankTransactionList CreateBankTransactionList(int id, DateTime fromDate, DateTime toDate,
                                                                    bool handleDoubleTransactions)
        {
            return new BankTransactionList(SystemData.Instance.ValdafenDb,
                                           id,
                                           fromDate,
                                           toDate,
                                           Translator.Instance,
                                           handleDoubleTransactions);
        }

        /// <summary>
        /// First tries the stored layout for the user. If that fails and a legacy V1 file exists
        /// under FilePath, the file is restored into the grid, saved to the layout store with an
        /// empty extension name, and then deleted so the migration runs once. Any error is
        /// swallowed and the grid keeps its current layout.
        /// </summary>
        public static void DoHandleLayout(Layouts layout, GridView gridview, string programName, string classname,
                                          string gridName, string extFileName = "")
        {

            try
            {
                var loadOk = layout.LoadLayout(gridview, programName, classname, gridName, extFileName,
                                                SystemData.Instance.ActiveUser.UserInit);
                if (loadOk)
                {
                    return;
                }

                if (!File.Exists(Path.Combine(FilePath, PersistentData.LayoutVersion + gridName + ".lay")))
                {
                    return;
                }

                var fullFileName = String.IsNullOrWhiteSpace(extFileName)
                                      ? Path.Combine(FilePath, PersistentData.LayoutVersion + gridName + ".lay")
                                      : Path.Combine(FilePath, PersistentData.LayoutVersion + gridName + extFileName + ".lay");

                gridview.RestoreLayoutFromXml(fullFileName);
                layout.SaveLayout(gridview, programName, classname, gridName, "",
                    SystemData.Instance.ActiveUser.UserInit, false);
                File.Delete(fullFileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// When addToRecent is true, the error is also recorded under the error group with the
        /// current time, with error as the title and caption as the message. The error box is shown
        /// in both cases.
        /// </summary>
        public static void ShowError(string error, bool addToRecent = false, string caption = "")
        {
            if (addToRecent)
            {
                AccInfoMessageGroupList.Insert(Resources.Program_Main_Fejl, DateTime.Now.ToString(CultureInfo.CurrentUICulture),
                    new UserMessage
                    {
                        InfoType = InfoMessageType.Error,
                        Title = error,
                        Message = caption
                    });
            }

            Dialogs.ErrorBox(error, caption);
        }

        /// <summary>
        /// Finance reconciliation reads the DS financial table. Every other type, and the case with
        /// no chosen account, uses FinPos.
        /// </summary>
        public static string GetExternalTransactionTableName()
        {
            if (AfstemChosenAccount == null)
            {
                return "FinPos";
            }

            return AfstemChosenAccount.ReconciliationType.Equals(ReconType.Finance) ? "DSFinancialTransaction" : "FinPos";
        }

        /// <summary>
        /// Follows the same choice as GetExternalTransactionTableName, so the two tables are picked
        /// as a pair.
        /// </summary>
        public static string GetMappingTableName()
        {
            if (AfstemChosenAccount == null)
            {
                return "DSExternalTransaction";
            }

            return AfstemChosenAccount.ReconciliationType.Equals(ReconType.Finance)
                       ? "DSExternalFinancialTransaction"
                       : "DSExternalTransaction";
        }

        /// <summary>
        /// Collects reconciliation flags from both system and user settings. The tag id list is
        /// reloaded from the database on each call.
        /// </summary>
        public static CalcMethodParams GetCalcMethodParams()
        {
            var calcMethodParams = new CalcMethodParams
            {
                BenytKontoSaldo = SystemData.Instance.SystemSetting.BenytKontoSaldo,
                ValiderPrimo = SystemData.Instance.UserSettings.ValidatePrimo,
                ValiderPrior = SystemData.Instance.UserSettings.ValidatePrior,
                ValiderUltimo = SystemData.Instance.UserSettings.ValidateUltimo,
                KorrigerForReserved = SystemData.Instance.SystemSetting.KorrigerForReserveredePoster,
                ShowAccountStat = SystemData.Instance.UserSettings.VisKontoStatistik,
                SystemSetting = SystemData.Instance.SystemSetting,
                TagList = GetDsRecordTagIdList(),
                TilbageforAutoAfstem = SystemData.Instance.SystemSetting.TilbageforAutoAfstem,
                ExternalTransactionTable = GetExternalTransactionTableName(),
                ExternalTransactionLink = GetMappingTableName()
            };

            return calcMethodParams;
        }

        private static List<int> GetDsRecordTagIdList()
        {
            return DsRecordTags.Instance.Load(SystemData.Instance.ValdafenDb).Select(c => c.DsRecordTagId).ToList();
        }

        /// <summary>
        /// Only button links change; links of other types in the group are left as they are.
        /// </summary>
        public static void EnabledButtons(RibbonPageGroup ribbonPageGroup, bool enabled)
        {
            foreach (var t in ribbonPageGroup.ItemLinks)
            {
                if (t is DevExpress.XtraBars.BarButtonItemLink link)
                {
                    var buttonItem = link.Item;
                    if (buttonItem != null)
                    {
                        buttonItem.Enabled = enabled;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the error only when approve is true, with postFix appended to the message.
        /// </summary>
        public static void DisplayReportError(bool approve, string postFix = "")
        {
            if (approve)
            {
                ShowError(Resources.Fejl_prov_at_godkende_på_Rapport_siden + postFix, false, Resources.Program_Main_Fejl);
            }
        }

        /// <summary>
        /// Returns early only when there are no alarm rules and account statistics are turned off.
        /// Otherwise the rules, which may be null, and both account lists go to the background
        /// alarm worker.
        /// </summary>
        public static void CheckKontoAlarm(ExternalAccountList externalAccountList)
        {
            var alarmRegler = SerializerHelper.LoadXmlString<List<AlarmRegel>>(SystemData.Instance.SystemSetting.AlarmRegler);
            if (((alarmRegler == null) || !alarmRegler.Any()) && !SystemData.Instance.UserSettings.VisKontoStatistik)
            {
                return;
            }

            var workerData = new AccountAlarmWorkerData
            {
                AlarmRules = alarmRegler,
                BankAccounts = VisibleBankAccountList,
                ExternalAccounts = externalAccountList
            };

            BackGroundWorkerHandler.AccountAlarmWork.FindAlarms(workerData);
        }

        /// <summary>
        /// Sizes the dialog to the control plus the dialog's margins. The layout is loaded before
        /// the modal ShowDialog and saved after it returns, once the dialog has closed.
        /// </summary>
        public static void ShowAccountFollowUp(bool showAll)
        {
            var ucDialog = new UcDialog
            {
                Prefix = "AccountOverview",
                Text = Resources.MainForm_barButtonItem12_ItemClick_1_Kontooversigt,
                FormBorderStyle = FormBorderStyle.Sizable,
                StartPosition = FormStartPosition.CenterParent
            };

            var f = new AccountOverviewUc(showAll);
            ucDialog.Height = f.Height + ucDialog.HeightMargin;
            ucDialog.Width = f.Width + ucDialog.WidthMargin;
            f.FraDato = AfstemFromDate;
            f.TilDato = AfstemToDate;
            f.Dock = DockStyle.Fill;

            ucDialog.Icon = f.GetIcon();
            ucDialog.Controls.Add(f);
            f.BringToFront();
            f.LoadLayout();

            ucDialog.ShowDialog();
            f.SaveLayout();
        }

        /// <summary>
        /// Writes the reconciled-to date and the user initials into every cached list holding the
        /// same AccountId: the full list, the bank list, the reconciliation list and the report
        /// list. All four lists must be loaded, or Find on a null list throws.
        /// </summary>
        public static void SetAfstemt(ExternalAccount workAccount, DateTime? toDate, string userInit)
        {

            var found = AllExternalAccounts.Find(c => c.AccountId == workAccount.AccountId);
            if (found != null)
            {
                found.TilDato = toDate;
                found.AfstemtAf = userInit;
            }
            found = ExternalBankAccountList.Find(c => c.AccountId == workAccount.AccountId);
            if (found != null)
            {
                found.TilDato = toDate;
                found.AfstemtAf = userInit;
            }
            found = ExternalAfstemAccountList.Find(c => c.AccountId == workAccount.AccountId);
            if (found != null)
            {
                found.TilDato = toDate;
                found.AfstemtAf = userInit;
            }
            // Den skal også blive sat på liste for rapport
            found = ReportExternalAccountList.Find(c => c.AccountId == workAccount.AccountId);
            if (found != null)
            {
                found.TilDato = toDate;
                found.AfstemtAf = userInit;
            }
        }

        /// <summary>
        /// Writes the approval date and the user initials into the full, bank and reconciliation
        /// lists, matching by AccountId. Each of those lists must be loaded.
        /// </summary>
        public static void SetGodKendt(ExternalAccount workAccount, DateTime? toDate, string userInit)
        {

            var found = AllExternalAccounts.Find(c => c.AccountId == workAccount.AccountId);
            if (found != null)
            {
                found.Godkendt = toDate;
                found.GodkendtAf = userInit;
            }
            found = ExternalBankAccountList.Find(c => c.AccountId == workAccount.AccountId);
            if (found != null)
            {
                found.Godkendt = toDate;
                found.GodkendtAf = userInit;
            }
            found = ExternalAfstemAccountList.Find(c => c.AccountId == workAccount.AccountId);
            if (found != null)
            {
                found.Godkendt = toDate;
                found.GodkendtAf = userInit;
            }
        }
    }
}
