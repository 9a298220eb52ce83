/*
 * Holds the program-wide settings for reconciliation as settable properties with defaults, plus a
 * few compile-time constants. Load must run after Dictionary and ExperimentalFeatureString are
 * set, because it pushes both into the process-wide Translator and ExperimentalFeatures
 * singletons. Later changes to either property are not seen there until Load runs again. Most
 * properties carry PropertiesCopyIgnore, while others, such as NoteType, Dictionary and the date
 * texts, do not.
 */
using System.Collections.Generic;
using BankAfstemning.Interface;
using BankAfstemning.Models;
using BankAfstemning.Utility;

namespace BankAfstemning
{
    public class SystemSettings : Identifier
    {
        /// <summary>
        /// Compile-time constants: callers build these values into their own code, so changing one
        /// means rebuilding every project that reads it.
        /// </summary>
        public const string Apikey = "YOUR_API_KEY";
        public const string ClientKey = "YOUR_CLIENT_ID";
        public const string ClientSecret = "YOUR_CLIENT_SECRET";
        public const int ProgramCode = 42010;
        public const int Logtype = 1;

        //metode
        public int NoteType { get; set; }
        [PropertiesCopyIgnore] public int AfstemMetode { get; set; }
        /// <summary>
        /// Kept as text with the default "0"; no code in this class parses it.
        /// </summary>
        [PropertiesCopyIgnore] public string AfstemMetodeData { get; set; } = "0";
        [PropertiesCopyIgnore] public int LikvidNoteType { get; set; }
        [PropertiesCopyIgnore] public bool AfstemReport { get; set; }
        [PropertiesCopyIgnore] public bool ReserveredePoster { get; set; } = false;
        [PropertiesCopyIgnore] public bool AcceptReconUpdate { get; set; }

        /// <summary>
        /// Passed unchanged to Translator.LoadDictionary by LoadTranslation, so it must be assigned
        /// before Load or LoadTranslation is called.
        /// </summary>
        public string Dictionary { get; set; } = "";

        public void LoadTranslation()
        {
            Translator.Instance.LoadDictionary(Dictionary);
        }

        /// <summary>
        /// Both steps read this instance's properties at call time: the translation dictionary is
        /// loaded first, then the experimental-feature string is copied into the
        /// ExperimentalFeatures singleton.
        /// </summary>
        public void Load()
        {
            LoadTranslation();
            ExperimentalFeatures.Instance.SaveString = ExperimentalFeatureString;
        }

        public bool DividedApproval { get; set; }

        /// <summary>
        /// One of the few flags here that default to true; the related CheckGamlePoster and
        /// CheckGamleFinansPoster default to false.
        /// </summary>
        public bool CheckGamleBankPoster { get; set; } = true;
        public bool CheckGamlePoster { get; set; }
        public bool CheckGamleFinansPoster { get; set; }
        public bool TilbageforSkalINul { get; set; } = true;
        public bool TilladBrugerKontoAnsvar { get; set; }
        [PropertiesCopyIgnore] public bool AllowChangeAfstem { get; set; }
        public bool TilladBrugerKontoTags { get; set; }
        public bool TilbageforAutoAfstem { get; set; }
        public bool AutoLogin { get; set; }

        //Bekræft afstemning
        [PropertiesCopyIgnore] public int SyncControlLevel { get; set; }

        [PropertiesCopyIgnore] public int SaldoControlLevel { get; set; }

        //Report sender
        [PropertiesCopyIgnore] public bool AfstemReportBogfor { get; set; } = false;
        [PropertiesCopyIgnore] public bool AfstemReportBogforBankSaldo { get; set; } = false;
        [PropertiesCopyIgnore] public bool AfstemReportBogforTilDato { get; set; } = false;
        [PropertiesCopyIgnore] public bool AfstemBogfores { get; set; } = false;
        public string BogforRegler { get; set; }
        public string BogforAutoRegler { get; set; }

        /// <summary>
        /// Builds a new dictionary on every read, so a caller that adds or removes entries changes
        /// only its own copy. Keys are language codes and values are the names shown for them; the
        /// "fr" key carries the label "Dansk (almen)".
        /// </summary>
        public static Dictionary<string, string> Languages
        {
            get
            {
                return new Dictionary<string, string>() { { "da", "Dansk (privat)" }, { "fr",  "Dansk (almen)" }, { "en",  "English" } };
            }
        }

        /// <summary>
        /// Standard tekst i afstemnings kontekstmenu.
        /// </summary>
        public string AfstemTekst { get; set; } = "Afstemt";

        /// <summary>
        /// Standard tekst i tilbageførsel kontekstmenu.
        /// </summary>
        public string TilbageforTekst { get; set; } = "Tilbageførsel";

        /// <summary>
        /// Standard tekst i ikke afstemmes kontekstmenu.
        /// </summary>
        public string IkkeAfstemTekst { get; set; } = "Skal ikke afstemmes";

        public bool BenytKontoNavn { get; set; } = true;

        /// <summary>
        /// The {sb} token is left in the text as is; no code in this class replaces it.
        /// </summary>
        [PropertiesCopyIgnore] public string AcceptText { get; set; } = "Banken stemmer kr. {sb}";

        public string BilagsAlias { get; set; } = "*";

        public string BilagsAutoAlias { get; set; } = "*";

        [PropertiesCopyIgnore] public bool GemPaaLikvidKonto { get; set; } = true;

        public string FraDatoTekst { get; set; } = "-1PM";
        public string BaseDatoTekst { get; set; } = "-2PÅ";
        public string TilDatoTekst { get; set; } = "-1LM";

        public string AlarmRegler { get; set; }
        public string AlarmReglerPosteringer { get; set; }

        [PropertiesCopyIgnore] public bool MedtagerPosterudenforPeriode { get; set; }

        [PropertiesCopyIgnore] public bool BenytKontoSaldo { get; set; } = true;

        [PropertiesCopyIgnore] public bool ColorReportHeader { get; set; }

        [PropertiesCopyIgnore] public bool AddAccountComments { get; set; }

        [PropertiesCopyIgnore] public string RenameStyleBackupManualFiles { get; set; }

        [PropertiesCopyIgnore] public bool AutoHeightReport { get; set; }
        [PropertiesCopyIgnore] public int DokBackupTypeManualFiles { get; set; }

        public bool SyncAccountsOnStart { get; set; } = true;

        [PropertiesCopyIgnore] public int PrintOrientation { get; set; }

        [PropertiesCopyIgnore] public string ReportLogo { get; set; }

        [PropertiesCopyIgnore] public bool KorrigerForReserveredePoster { get; set; } = true;

        [PropertiesCopyIgnore] public int PrintMargin { get; set; } = 100;

        [PropertiesCopyIgnore] public bool GemPaaFinansenhed { get; set; }
        [PropertiesCopyIgnore] public bool GemPaaEjendom { get; set; }

        /// <summary>
        /// Case-sensitive ordinal comparison of the inherited Klasse against "Group", so "group"
        /// gives false. A null Klasse throws NullReferenceException because Equals is called on it.
        /// </summary>
        public bool IsGroup()
        {
            return Klasse.Equals("Group");
        }

		public bool VisAltidTidligerePoster { get; set; }

        public bool AktivateBankSyncOnStartup { get; set; } = false;
    
        /// <summary>
        /// Has no initializer, so this list is null until assigned and callers must check before
        /// iterating. The same holds for AutoMarkLevels and ManuelMarkLevels.
        /// </summary>
        [PropertiesCopyIgnore] public List<int> AdressFunctions { get; set; }
        #region Dubletter

        [PropertiesCopyIgnore] public bool HandleDoubleTransactions { get; set; }
        [PropertiesCopyIgnore] public bool CommentDoubles { get; set; }
        [PropertiesCopyIgnore] public bool SmartFetch { get; set; }

        #endregion

        #region Password
        [PropertiesCopyIgnore] public string StandardMail { get; set; }

        public bool VersionLock { get; set; }

        public string VersionLockPassword { get; set; }
        #endregion

        #region FilePath
        public string PathToManualFiles { get; set; }

        [PropertiesCopyIgnore] public string PathToBackupManualFiles { get; set; }
        #endregion

        #region Dublet debit credit

        [PropertiesCopyIgnore] public List<DubletLevel> AutoMarkLevels { get; set; }
        [PropertiesCopyIgnore] public List<DubletLevel> ManuelMarkLevels { get; set; }

        #endregion

        /// <summary>
        /// Read only by Load, which copies it into ExperimentalFeatures.Instance.SaveString.
        /// </summary>
        [PropertiesCopyIgnore] public string ExperimentalFeatureString { get; set; }
    }
}
