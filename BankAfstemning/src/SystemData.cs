/*
 * Holds process-wide state for the bank reconciliation program as one lazily created singleton.
 * That state covers service addresses and tuning values, the active user, license level, startup
 * parameters and the settings database. At startup HandleStartupParams reads Pars to set debug and
 * test flags, chooses a database connection through HandleDbConnection and then picks the
 * StartState. Later, SetSystemVariables can replace the built-in defaults from name/value records,
 * and Reload or GetGlobalSettings fetch user and system settings through SystemSettingsLoader.
 * Group settings take part when the active user has a group id. Many methods read through
 * Instance, so they act on the singleton whichever object they are called on.
 */
using BankAfstemning.Integration;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankAfstemning.Utility.Logger;
using DateFunctionsCore;
using KonvToolbox;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Kode;
using KonvBririZaToolbox.Login;
using ModuleCallerToolbox.Entities.Models;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using TalroZa;
using BankAfstemning.BankafstemningEnum;

namespace BankAfstemning
{
    public class SystemData
    {
        public const string ApiKey = "<api-key>";
        public const string ClientKey = "<client-key>";
        public const string ClientSecret = "<client-secret>";

        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safety mode runs the private constructor at most
        /// once, on first access, so every caller shares the same object.
        /// </summary>
        public static SystemData Instance => LazyInstance.Value;

        /// <summary>
        /// Names the database for the fallback connection in HandleDbConnection. The startup
        /// parameter dbid replaces it before that fallback is reached.
        /// </summary>
        public string DbId { get; set; } = "Drift";
        /// <summary>
        /// Both layout events start with empty handlers, so SaveLayout and LoadLayout can raise
        /// them with no subscriber attached.
        /// </summary>
        public EventHandler<SystemData> OnSaveLayout { get; set; } = (a, b) => { };
        public EventHandler<SystemData> OnLoadLayout { get; set; } = (a, b) => { };

        /// <summary>
        /// HasLicense and HasRights compare this by enum order, so a higher level passes any check
        /// for a lower one.
        /// </summary>
        public LicensType ProgramLicens { get; set; } = LicensType.Normal;

        public Logger LogHandler { get; set; } = new Logger();

        public void SaveLayout()
        {
            // Handlers run synchronously before the save, so whatever they write into UserSettings
            // is part of what UserSettings.Save receives for ActiveUser.
            OnSaveLayout(this, this);
            UserSettings.Save(ValdafenDb, ActiveUser);
        }

        public void LoadLayout()
        {
            OnLoadLayout(this, this);
        }

        public string ViiaClientId { get; set; } = "<viia-client-id>";

        public string ViiaClientSecret { get; set; } = "<viia-client-secret>";

        /// <summary>
        /// From here through ProgramIconBase64 each property is only a default. SetSystemVariables
        /// replaces it when a record carrying the exact property name is supplied. This one
        /// contains a {0} placeholder that the caller fills in.
        /// </summary>
        public string DokumentUrl { get; set; } =
            "https://downloads.vendor.example/downloadsite/Vejledninger/Bankafstemning/ver{0}/Bankafstemningminivejledning.pdf";

        public string DefaultDokumentUrl { get; set; } =
            "https://downloads.vendor.example/downloadsite/Bankafstemningminivejledning.pdf";

        public string DownloadUrl { get; set; } = "https://downloads.vendor.example/downloadsite";
        public string MessagesUrl { get; set; } = "https://data.vendor.example/blob/bankafstemning/messages/{0}/Messages.html";
        public string FaqUrl { get; set; } = "https://downloadsite.vendor.example/FAQ?isdatechclient=true&programcode=42010";

        public string ModuleServiceUrl { get; set; } =
            "https://downloads.vendor.example/downloadsite";

        public string SandBoxUrl { get; set; } = "https://app-sandbox.aiia.eu/#/hub/login";

        public string ProductionUrl { get; set; } = "https://app.aiia.eu/#/hub/login";

        public string ProductionApiUrl { get; set; } = "https://api.aiia.eu/V1/";

        public string SandBoxApiUrl { get; set; } = "https://api-sandbox.aiia.eu/V1/";

        public string DownloadSiteUrl { get; set; } = "https://downloadsite.vendor.example/";

        public string RemoteParseFileUrl { get; set; } =
            "https://parser.vendor.example/bankfileparse/";

        public string RemoteXsltFileUrl { get; set; } =
            "https://storage.vendor.example/bankafstemning/xslt/";

        public string TeamViewerLink { get; set; } = "https://download.teamviewer.com/download/TeamViewerQS.exe";

        public string ValdafenLogin { get; set; } = "https://vendor.example/login/";

        public string SupportMailadress { get; set; } = "support@vendor.example";

        public string ValdafenPortalUrl { get; set; } = "https://portal.vendor.example/";

        public string HomePage { get; set; } = "https://vendor.example/";

        public string DatoFormelHomePage { get; set; } = "https://downloadsite.vendor.example/datoformler";

        public string RedirectUrl { get; set; } = "http://localhost";

        public string InternalCounterEntries { get; set; } = "InternalCounterEntry";

        public int RedirectPort { get; set; } = 5000;

        public string SuperVisorPassWord { get; set; } = "<supervisor-password>";

        public int AiiaSyncHours { get; set; } = 10;

        public int SmartSyncDays { get; set; } = 5;

        public int MaxSubsetSize { get; set; } = 10;

        public int MaxTries { get; set; } = 1000000;


        public string ProgramIconBase64 { get; set; } =
            "iVBORw0KGgoAAAANSUhEUgAAAI4AAACOCAMAAADQI8A6AAAABGdBTUEAALGPC/xhBQAAACBjSFJNAAB6JgAAgIQAAPoAAACA6AAAdTAAAOpgAAA6mAAAF3CculE8AAACSVBMVEUAAAAAQFUAPFoAQGAAPFUAPFMAPFMAXXwAeacAQFUAPFMApNoAfqkAPVIAPFMAotgAfaAARVwAPFMAPFMAreYAruYAeqQAYYMAX4EAXoAAYoQAhrMAqucArecArOYAPFQAPFMAQFAAPFMAO1UAPFMAPFMAreYAreYAreYArucAreYAsekAgP8AruUArOYAreYAq+UAtOEAquoAPFMAfKYAreYAS2cAYoQAYIMATGgAQFgAbpQApd0AodYAcpkAqN8APlYAY4UAi7oApdwArOUAlskAdp4ASGIASGMAlMUAp94AZYkARV4AnNAAZYcAhbIAR2EATWkArOQAndEAq+MApNoAeKEAdJsAYYQASWQAotgAn9MAjLsAbJIAmMsAbJEAms0AiLUAd58AY4YAQlwAaY4Al8kAga0AibcAqeEAUm4AcZcAkMAAquIAeKIAhbEAW3sAoNUAjLoARmAATmoAntIARFwAf6sASmUAUG0AkcIAgq8AR2IAVXQAYIIAX4AAa5AARV8AYYIAZIgAlccAjr4Ab5YAX4EAaY0AquMAP1cAqOAAeqMAWXkAcJYAPVQAdp0AndIAe6QASmYAc5wAapAAmcwAfqgAWnoAZosARmEARF4AnNEAVnUAg64AfacApt0AbZIAirkAPVUAhLAAZ4oAp90Ao9kAQ1wAfKcAUW4AV3UAk8QAhrMAksMAh7UAQVoAcZgAP1YAm88Aj78AiLcAqeAAQFkAcpoAjr0AXn8AdJ0AhrQAirgAT2wAZ4sAU3AAYoX///9VItqDAAAAM3RSTlMADBEIPNX8yT0Y7/xHYHj8K5zT3PzVhMPJxrz9Kmp4d1kQ5Ce28tzEXWvtFwKB8dM6EQzP++RAAAAAAWJLR0TC/W++1AAAAAlwSFlzAAAdhwAAHYcBj+XxZQAAAAd0SU1FB+QJDgopEPio7C8AAAPBSURBVHja7dj3UxNBFAdw7L333nt3WVARwRCKKEqJaFBBBEEUkFBERSxgIwgKKFbsvYsdrP+Zb0MSLoG5xLu3uR3d7w+X3Tf7bj4DeyUJCpLxkR49taQXH0zvPkRT+vbrz0EzYKA2DSHBgwbjc4Zo1ZBgysEzVAeHg0cXB9+jj4Pu0cnB9ujlIHt0c3A9+jmoHgQOpgeDg+hB4eB5cDhoHiQOlgeLQ4cNN5YTEuqRVSOM5XhnpFicUZIjOZIjOZIjOZKjJavpX2T0mLEicShdM04rJ2xtOAcOGa+Rs45G8OCQCRo4ketNUdQcHROLz+nm7+OLE7fB2R6/EZ/T1eODsynB3W/ejM/p4vHB2aI4QUQiPsfbo85JMkNjcgq1bGVnSOXA8fKoc7axf9J2uLKsaTDawYPj6VHn7IQ+k+NC38VOEcuD4+FR56RDX4aDY92duScrmwtH6VHnpEDfXm63wW486pwc6Mvlz+n0qHP2QV/efv4ct0edc4A1RuXz55CJ/nBCzB29BSHonNxCj0ya7M9d+aCz2ZxfhMzxzhR/OIk29/riEq6cqX490UvL3A0pqM8sbRxyqDzZ1ZEpAIeQwyZXyxEROHAbLDA5LrFUQTjxJMsCLUeF4ZAK6uMNIxCcY5XHnZwT0BJlLOdkHtwAT3VwKqHFZiyniq3L6OBUw/C0sZxYdj3Zsh2cMzAsN3jvRLOFxTHAOctG5wzmnHestNCa0+zTFmkwx56g7AglBnNIZW1nwwViOIfUpTmXW+ovCsAhmy41wOKExiZfCwP2kLjM411ZO4fLN4l/hnOlrFkkjn9RcK5ec+a62VVquHFTkVsB5bS4i7ddpTsea3MM4pTcFYpD7gnAYbnfUX2QbvxWVnBIi1kYjp095h4Kw2l6BIfEx8JwnjyFY5gwHPoMjpHNwnCSn8PHC392c0A49CXbza+E4dBq+Lzhx24OECeN/TZeLwyHNhK/dnOgOBb2I1WdMBz6mu3mN8Jw6HoYxkUIwwl/C+N3wnBoIYxb3wvDqSmFyTVhOPQDW/BRGA6tgpn1kzAc22eYfhGGQ2Ng2pogDKcmCeZFwnDoV7bmvjAc2gYFa60wnDI7VNp9cKbx4GQo60muajtM7GXqnOloHMU7RIuy7ubkNcGsTZ0zYyYW55svDv3OpiZVTtCs2XMQLA9+VChO/fOXIsc7649g+tusytGXuRQrkiM5kiM5kiM5kiM5kiM5kiM5kiM5kqMn89A48zE4C7A0CxdhcBYvWYqiWbYcQ8NAKxCyEgkj89/mD54UsEI845WPAAAANXRFWHRDb21tZW50AENvbnZlcnRlZCB3aXRoIGV6Z2lmLmNvbSBTVkcgdG8gUE5HIGNvbnZlcnRlciwp4yMAAAAldEVYdGRhdGU6Y3JlYXRlADIwMjAtMDktMTRUMTA6NDA6MzkrMDA6MDC3iawvAAAAJXRFWHRkYXRlOm1vZGlmeQAyMDIwLTA5LTE0VDEwOjQwOjM5KzAwOjAwxtQUkwAAABJ0RVh0U29mdHdhcmUAZXpnaWYuY29toMOzWAAAAABJRU5ErkJggg==";

        /// <summary>
        /// Holds the factory behind Instance. The constructor is private, so this is the only place
        /// a SystemData is created.
        /// </summary>
        private static readonly Lazy<SystemData> LazyInstance = new Lazy<SystemData>(() => new SystemData());

        private SystemData()
        {
        }

        /// <summary>
        /// Backing store for the lazily built helper below. Assigning null makes the next read
        /// build a new one.
        /// </summary>
        private Utility.XmlXslImportTypeHelper _xmlXslImportTyper { get; set; }
        /// <summary>
        /// Built on first read from the current ValdafenDb connection string, so ValdafenDb must
        /// already be assigned. Later database changes do not reach an existing helper unless it is
        /// reset through the setter.
        /// </summary>
        public Utility.XmlXslImportTypeHelper XmlXslImportTyper {
            get {
                if (_xmlXslImportTyper == null) {
                    _xmlXslImportTyper = new Utility.XmlXslImportTypeHelper(ValdafenDb.Connectionstring);
                }
                return _xmlXslImportTyper;
            }
            set {
                _xmlXslImportTyper = value;
            }
        }

        /// <summary>
        /// Returns the input unchanged unless isSecure is set; otherwise it decrypts it with
        /// KonvToolbox.Security using fixed key parameters. HandleDbConnection passes isSecure as
        /// whether the SecureConn startup parameter is present.
        /// </summary>
        string TranslateConnectionString(string input, bool isSecure)
        {
            if (!isSecure)
            {
                return input;
            }

            KonvToolbox.Security security = new KonvToolbox.Security("<passphrase>", "<salt>", "SHA1", 5, "<init-vector>", 256);
            return security.Decrypt(input);
        }

        /// <summary>
        /// Chooses the database in priority order: a connectionstring parameter, then the Drift
        /// entry of the config file named by useconfig, then a BririZaDatabase built from DbId. A
        /// blank value, or any exception in the first two routes, leads to the DbId fallback.
        /// Example: with only dbid=Test given, both earlier routes are skipped and the database is
        /// created from Test.
        /// </summary>
        private void HandleDbConnection()
        {
            try
            {
                if (Instance.Pars.ValueExists("dbid"))
                {
                    Instance.DbId = Instance.Pars.Value("dbid");
                }

                if (Instance.Pars.ValueExists("connectionstring"))
                {
                    string sha = Instance.Pars.Value("connectionstring");

                    if (!string.IsNullOrWhiteSpace(sha))
                    {
                        string valcs = TranslateConnectionString(sha, Instance.Pars.ValueExists("SecureConn"));
                        // The builder parses the decrypted string so Server and Database can be
                        // filled from its Data Source and Initial Catalog. A malformed string
                        // throws here and drops to the fallback.
                        SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(valcs);
                        Instance.ValdafenDb = new BririZaDatabase(false)
                        {
                            Connectionstring = valcs,
                            Server = builder.DataSource,
                            Database = builder.InitialCatalog
                        };

                        // Returning skips the useconfig route and the fallback once a database is
                        // set.
                        return;
                    }
                }

                if (Instance.Pars.ValueExists("useconfig"))
                {
                    var file = Instance.Pars.Value("useconfig");

                    var map = new ExeConfigurationFileMap { ExeConfigFilename = file };
                    // ConfigurationUserLevel.None opens the named file on its own rather than the
                    // running program's config. A missing Drift entry yields null through ?. and
                    // falls through.
                    var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                    var dbcs = configuration.ConnectionStrings.ConnectionStrings["Drift"]?.ConnectionString;
                    if (!string.IsNullOrWhiteSpace(dbcs))
                    {
                        var sha = dbcs;
                        if (!string.IsNullOrWhiteSpace(sha))
                        {
                            string valcs = TranslateConnectionString(sha, Instance.Pars.ValueExists("SecureConn"));
                            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(valcs);
                            Instance.ValdafenDb = new BririZaDatabase(false)
                            {
                                Connectionstring = valcs,
                                Server = builder.DataSource,
                                Database = builder.InitialCatalog
                            };

                            return;
                        }
                    }
                }
            }
            catch
            {
            }

            // Reached when no earlier route returned. Like the assignments above, this goes
            // through the ValdafenDb setter, which passes the connection string through
            // SetAppIdentity.
            Instance.ValdafenDb = new BririZaDatabase(Instance.DbId);
        }
        public FormWindowState StartWindowState { get; set; }
        public ServiceDetaljer ServiceDetaljer { get; set; }

        public UserSettingsClass UserSettings { get; set; }

        /// <summary>
        /// Returns true at most once per calendar day for this settings record, because today's
        /// date is saved through the loader before true is returned. Example: LastBankSync holds
        /// yesterday, so today is saved and true comes back; a second call the same day sees today
        /// and returns false. With no stored record, a new SyncSettings is created and saved.
        /// </summary>
        public bool ShouldUpdateBank()
        {
            bool tossync = false;

            var loader = new SystemSettingsLoader<SyncSettings>(Instance.ValdafenDb);

            var systemsync = loader.Load("BankAfstemning", "SyncSettings", "SyncSetting");

            if (systemsync == null || systemsync.LastBankSync != DateTime.Today)
            {
                systemsync = systemsync ?? new SyncSettings();
                systemsync.LastBankSync = DateTime.Today;

                loader.Save(systemsync);
                tossync = true;
            }

            return tossync;
        }

        /// <summary>
        /// Order matters: the flags are set first, then HandleDbConnection picks the database, then
        /// StartState is chosen. AutoFetch is chosen only when AutoFetch, AutoMatch or AutoKonter
        /// is passed and HasLicense(Normal) holds; every other case starts at Splash.
        /// </summary>
        public void HandleStartupParams()
        {
            Instance.Debug = Instance.Pars.ValueExists("debug");
            Instance.UseTestApi = Instance.Pars.ValueExists("TestApi");

            HandleDbConnection();

            if (Instance.Pars.ValueExists("AutoFetch") ||
                Instance.Pars.ValueExists("AutoMatch") ||
                Instance.Pars.ValueExists("AutoKonter"))
            {
                // HasLicense also rejects a read-only ActiveUser when one is set, so such a user
                // falls back to Splash even when the flags are present.
                if (Instance.HasLicense(BankafstemningEnum.LicensType.Normal))
                {
                    Instance.StartState = BankafstemningEnum.StartStates.AutoFetch;
                }
                else
                {
                    Instance.StartState = BankafstemningEnum.StartStates.Splash;
                }
            }
            else
            {
                Instance.StartState = BankafstemningEnum.StartStates.Splash;
            }
        }

        /// <summary>
        /// The getter returns a new BririZaDatabase on every call, copying only Connectionstring
        /// and Database. Changes made to the returned object are not kept here, and its Server is
        /// not filled in. It returns null until a database has been assigned.
        /// </summary>
        public KonvBririZaToolbox.Db.BririZaDatabase ValdafenDb
        {
            get
            {
                if (_valdafenDb == null)
                {
                    return null;
                }

                return new BririZaDatabase(false)
                {
                    Connectionstring = _valdafenDb.Connectionstring,
                    Database = _valdafenDb.Database
                };
            }

            set
            {
                this._valdafenDb = value;
                // The stored object itself is modified: its connection string is replaced by the
                // result of SetAppIdentity, so the caller's instance changes too.
                _valdafenDb.Connectionstring = Extensions.AppIdentityExtension.SetAppIdentity(_valdafenDb.Connectionstring);
            }
        }

        public KonvBririZaToolbox.Kode.Koder BoligKodeList { get; set; }

        public int ProgramCodeNormal => 42010;
        public int ProgramCodeLight => 42020;

        public UserHandler UserHandler { get; set; }

        public UsdServer UsdServerHandler { get; set; }

        /// <summary>
        /// Passes when ProgramLicens is at least licensType in enum order. When a user is logged
        /// in, that user must also not be read-only; with no ActiveUser, only the license level
        /// counts.
        /// </summary>
        public bool HasLicense(LicensType licensType)
        {
            if (Instance.ActiveUser != null)
            {
                return (ProgramLicens >= licensType) && Instance.ActiveUser.IsReadonly == false;
            }

            return ProgramLicens >= licensType;
        }

        /// <summary>
        /// Unlike HasLicense, this ignores the active user, so a read-only user still passes.
        /// </summary>
        public bool HasRights(LicensType licensType)
        {
            return ProgramLicens >= licensType;
        }

        public BankAfstemning.Models.User ActiveUser { get; set; }

        /// <summary>
        /// Uses HasLicense, so a read-only user on a Normal license sees the plain title.
        /// </summary>
        public string GetProgramTitle()
        {
            if (Instance.HasLicense(LicensType.Normal))
            {
                return "Bankafstemning Plus";
            }

            return "Bankafstemning";
        }

        public bool UseTestApi { get; set; }
        public bool Debug { get; set; }

        public Params Pars { get; set; }
        public Version LicenseVersion { get; set; }
        public StartStates StartState { get; set; }

        /// <summary>
        /// A syncfromdate startup parameter overrides the FraDatoTekst system setting, and either
        /// text is turned into a date by ValidateDateCommandStr. SystemSetting must be loaded when
        /// the parameter is absent.
        /// </summary>
        public DateTime GetSyncFromDate()
        {
            DateFunctionsCore.DateFunctions datefunc = new DateFunctionsCore.DateFunctions();

            if (Instance.Pars.ValueExists("syncfromdate"))
            {
                return datefunc.ValidateDateCommandStr(Instance.Pars.Value("syncfromdate"));
            }

            return datefunc.ValidateDateCommandStr(SystemSetting.FraDatoTekst);
        }

        /// <summary>
        /// Has no startup-parameter override, unlike the two sync dates.
        /// </summary>
        public DateTime GetBaseDateFromDate()
        {
            DateFunctionsCore.DateFunctions datefunc = new DateFunctionsCore.DateFunctions();
            return datefunc.ValidateDateCommandStr(SystemSetting.BaseDatoTekst);
        }

        /// <summary>
        /// Mirrors GetSyncFromDate, using synctodate and TilDatoTekst.
        /// </summary>
        public DateTime GetSyncToDate()
        {
            DateFunctionsCore.DateFunctions datefunc = new DateFunctionsCore.DateFunctions();

            if (Instance.Pars.ValueExists("synctodate"))
            {
                return datefunc.ValidateDateCommandStr(Instance.Pars.Value("synctodate"));
            }

            return datefunc.ValidateDateCommandStr(SystemSetting.TilDatoTekst);
        }

        /// <summary>
        /// Takes the first record whose TypeName equals fieldname exactly (case-sensitive) and
        /// converts its Value with Convert.ChangeType; with no match, the default comes back.
        /// Example: a RedirectPort record of "8080" yields the int 8080. A value that cannot be
        /// converted, such as "abc" for an int, throws instead of falling back.
        /// </summary>
        public T GetSystemValueFromField<T>(List<PropertyModelDb> datalist, string fieldname, T defaultvalue)
        {
            var exist = datalist.Find(n => n.TypeName.Equals(fieldname));
            if (exist != null)
            {
                return (T)Convert.ChangeType(exist.Value, typeof(T));
            }

            return defaultvalue;
        }

        /// <summary>
        /// Null input changes nothing. Otherwise each listed property is looked up by its own name
        /// through nameof and keeps its current value when absent, so a partial list updates only
        /// the names it contains. The last two lines write into ProviderHandler and XsltHandler,
        /// keyed by their member names. ViiaClientId and ViiaClientSecret are not covered here.
        /// </summary>
        public void SetSystemVariables(IEnumerable<PropertyModelDb> data)
        {
            if (data != null)
            {
                // Materialised once so the many lookups below do not enumerate the source again.
                var datalist = data.ToList();

                DokumentUrl = GetSystemValueFromField(datalist, nameof(DokumentUrl), DokumentUrl);
                DefaultDokumentUrl = GetSystemValueFromField(datalist, nameof(DefaultDokumentUrl), DefaultDokumentUrl);
                DownloadUrl = GetSystemValueFromField(datalist, nameof(DownloadUrl), DownloadUrl);
                ModuleServiceUrl = GetSystemValueFromField(datalist, nameof(ModuleServiceUrl), ModuleServiceUrl);
                SandBoxUrl = GetSystemValueFromField(datalist, nameof(SandBoxUrl), SandBoxUrl);
                ProductionUrl = GetSystemValueFromField(datalist, nameof(ProductionUrl), ProductionUrl);
                ProductionApiUrl = GetSystemValueFromField(datalist, nameof(ProductionApiUrl), ProductionApiUrl);
                SandBoxApiUrl = GetSystemValueFromField(datalist, nameof(SandBoxApiUrl), SandBoxApiUrl);
                DownloadSiteUrl = GetSystemValueFromField(datalist, nameof(DownloadSiteUrl), DownloadSiteUrl);
                TeamViewerLink = GetSystemValueFromField(datalist, nameof(TeamViewerLink), TeamViewerLink);
                ValdafenLogin = GetSystemValueFromField(datalist, nameof(ValdafenLogin), ValdafenLogin);
                SupportMailadress = GetSystemValueFromField(datalist, nameof(SupportMailadress), SupportMailadress);
                ValdafenPortalUrl = GetSystemValueFromField(datalist, nameof(ValdafenPortalUrl), ValdafenPortalUrl);
                HomePage = GetSystemValueFromField(datalist, nameof(HomePage), HomePage);
                DatoFormelHomePage = GetSystemValueFromField(datalist, nameof(DatoFormelHomePage), DatoFormelHomePage);
                RedirectUrl = GetSystemValueFromField(datalist, nameof(RedirectUrl), RedirectUrl);
                RedirectPort = GetSystemValueFromField(datalist, nameof(RedirectPort), RedirectPort);
                MaxSubsetSize = GetSystemValueFromField(datalist, nameof(MaxSubsetSize), MaxSubsetSize);
                MaxTries = GetSystemValueFromField(datalist, nameof(MaxTries), MaxTries);
                ProgramIconBase64 = GetSystemValueFromField(datalist, nameof(ProgramIconBase64), ProgramIconBase64);
                SuperVisorPassWord = GetSystemValueFromField(datalist, nameof(SuperVisorPassWord), SuperVisorPassWord);
                InternalCounterEntries = GetSystemValueFromField(datalist, nameof(InternalCounterEntries), InternalCounterEntries);
                AiiaSyncHours = GetSystemValueFromField(datalist, nameof(AiiaSyncHours), AiiaSyncHours);
                SmartSyncDays = GetSystemValueFromField(datalist, nameof(SmartSyncDays), SmartSyncDays);
                RemoteParseFileUrl = GetSystemValueFromField(datalist, nameof(RemoteParseFileUrl), RemoteParseFileUrl);
                RemoteXsltFileUrl = GetSystemValueFromField(datalist, nameof(RemoteXsltFileUrl), RemoteXsltFileUrl);
                FaqUrl = GetSystemValueFromField(datalist, nameof(FaqUrl), FaqUrl);
                MessagesUrl = GetSystemValueFromField(datalist, nameof(MessagesUrl), MessagesUrl);
                ProviderHandler.BankListe = GetSystemValueFromField(datalist, nameof(ProviderHandler.BankListe), ProviderHandler.BankListe);
                XsltHandler.BankXmlXsltFormater = GetSystemValueFromField(datalist, nameof(XsltHandler.BankXmlXsltFormater), XsltHandler.BankXmlXsltFormater);
            }
        }

        /// <summary>
        /// Needs ValdafenDb to be assigned. UserSettings is loaded for ActiveUser, then
        /// SystemSetting is assigned through its setter, which also calls Load on the result that
        /// GetGlobalSettings returned.
        /// </summary>
        public void Reload()
        {
            Instance.UserSettings = new UserSettingsLoader(Instance.ValdafenDb).Load(Instance.ActiveUser);
            Instance.SystemSetting = GetGlobalSettings(false);
        }

        /// <summary>
        /// The setter never stores null: null is replaced by a new SystemSettings, and Load is
        /// called on whatever is stored. GetGlobalSettings writes the backing field directly and so
        /// skips this setter.
        /// </summary>
        public SystemSettings SystemSetting
        {
            get { return _systemSetting; }
            set
            {
                if (value != null)
                {
                    _systemSetting = value;
                }
                else
                {
                    _systemSetting = new SystemSettings();
                }

                _systemSetting.Load();
            }
        }

        private KonvBririZaToolbox.Db.BririZaDatabase _valdafenDb;
        private SystemSettings _systemSetting;
        private DsRecordTags _tagList;

        /// <summary>
        /// Loaded from the database on first read and cached. Assigning null makes the next read
        /// load it again.
        /// </summary>
        public DsRecordTags TagList
        {
            get
            {
                if (_tagList == null)
                {
                    _tagList = DsRecordTags.Instance.Load(ValdafenDb);
                }

                return _tagList;
            }
            set
            {
                _tagList = value;
            }
        }

        /// <summary>
        /// Builds a new list on each read, so changing the list does not affect TagList. Reading it
        /// triggers the lazy TagList load.
        /// </summary>
        public List<int> TagIdList
        {
            get
            {
                List<int> list = new List<int>();

                if (TagList.Any())
                {
                    list.AddRange(TagList.Select(c => c.DsRecordTagId));
                }
                return list;
            }
        }

        /// <summary>
        /// With ignoreuser false and an ActiveUser whose group id is non-zero, this first tries
        /// that group's stored settings. If they are found, it combines them with the base
        /// SystemSetting record through PropertiesCopy.CopyProperties; otherwise the base record is
        /// used. The result is cached in _systemSetting only when ignoreuser is false, bypassing
        /// the setter, and Load runs before returning. Example: a user in group 7 with a Group/7
        /// record gets the combined settings, while a group id of 0 or null gets the base record.
        /// </summary>
        public SystemSettings GetGlobalSettings(bool ignoreuser = false)
        {
            SystemSettings loaded = null;

            if (ignoreuser == false && ActiveUser != null)
            {
                // GetValueOrDefault turns a null group id into 0, so users without a group skip
                // the group lookup.
                if (ActiveUser.DsGruppeid.GetValueOrDefault() != 0)
                {
                    // Uses the backing field rather than the ValdafenDb getter, which would build
                    // a new copy on every call.
                    loaded = new SystemSettingsLoader<SystemSettings>(_valdafenDb).LoadNoDefault("BankAfstemning", "Group", ActiveUser.DsGruppeid.ToString());
                    if (loaded != null)
                    {
                        var newbase = new SystemSettingsLoader<SystemSettings>(_valdafenDb).Load("BankAfstemning", "SystemSettings", "SystemSetting");
                        PropertiesCopy.CopyProperties(newbase, loaded);
                    }
                }
            }

            loaded = loaded ?? new SystemSettingsLoader<SystemSettings>(_valdafenDb).Load("BankAfstemning", "SystemSettings", "SystemSetting");

            if (ignoreuser == false)
            {
                _systemSetting = loaded;
            }

            loaded = loaded ?? new SystemSettingsLoader<SystemSettings>(_valdafenDb).Load("BankAfstemning", "SystemSettings", "SystemSetting");
            loaded.Load();

            return loaded;
        }

        /// <summary>
        /// Removes the stored settings filed under class Group with the group id as the name.
        /// </summary>
        public void DeleteGroupSettings(int selected)
        {
            new SystemSettingsLoader<SystemSettings>(_valdafenDb).Delete("BankAfstemning", "Group", selected.ToString());
        }

        /// <summary>
        /// Returns the group's settings combined with the base record when the group has its own,
        /// otherwise the base record alone. Either way the result is labelled with class Group and
        /// the id as its name, the same keys LoadNoDefault looks up. It does not touch
        /// _systemSetting.
        /// </summary>
        public SystemSettings GetGroupSettings(int selected)
        {
            SystemSettings loaded = new SystemSettingsLoader<SystemSettings>(_valdafenDb).LoadNoDefault("BankAfstemning", "Group", selected.ToString());

            if (loaded == null)
            {
                loaded = new SystemSettingsLoader<SystemSettings>(_valdafenDb).Load("BankAfstemning", "SystemSettings", "SystemSetting");
            }
            else
            {
                var newbase = new SystemSettingsLoader<SystemSettings>(_valdafenDb).Load("BankAfstemning", "SystemSettings", "SystemSetting");
                PropertiesCopy.CopyProperties(newbase, loaded);
            }

            loaded.Load();
            loaded.Klasse = "Group";
            loaded.Navn = selected.ToString();

            return loaded;
        }

        /// <summary>
        /// True only when a stored record exists for the group, since LoadNoDefault gives null
        /// instead of a default.
        /// </summary>
        public bool HasGroupSettings(int selected)
        {
            return new SystemSettingsLoader<SystemSettings>(_valdafenDb).LoadNoDefault("BankAfstemning", "Group", selected.ToString()) != null;
        }

        /// <summary>
        /// Asks BririZaDatabase.Exists about a select over DsGruppe. This checks the group table,
        /// not stored group settings.
        /// </summary>
        public bool GroupSettingsExists()
        {
            return BririZaDatabase.Exists(_valdafenDb.DbConnection, @"select * from DsGruppe (NOLOCK)", true);
        }

        /// <summary>
        /// Goes through the ValdafenDb getter, so each call works on a fresh copy of the database
        /// object.
        /// </summary>
        public void SaveSettings(SystemSettings systemSetting)
        {
            new SystemSettingsLoader<SystemSettings>(Instance.ValdafenDb).Save(systemSetting);
        }

        /// <summary>
        /// Appends the name and ".xslt" to RemoteXsltFileUrl; for example, the name Abc gives the
        /// base address followed by Abc.xslt. A null or blank name gives an empty string instead of
        /// a link.
        /// </summary>
        public string GetXsltDownloadLink(string xslName)
        {
            if (!string.IsNullOrWhiteSpace(xslName))
            {
                return RemoteXsltFileUrl + xslName + ".xslt";
            }
            return "";
        }
    }
}
