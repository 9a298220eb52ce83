/*
 * Maps a bank provider id to a home page address for that bank. A built-in dictionary is the
 * default map, and assigning BankListe a JSON object of string pairs replaces the whole map.
 * ProviderIdToBankUrl looks the id up in the current map and falls back to a Google search for the
 * id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;

namespace BankAfstemning.Integration
{
    public static class ProviderHandler
    {
        #region BANKURL

        static string _bankListe;
        /// <summary>
        /// The setter always keeps the raw text, but replaces HomePageList only when the JSON
        /// parses to a non-null dictionary. Parse errors are swallowed, keeping the previous map.
        /// Example: {"X":"u"} leaves only key X, so built-in entries are dropped.
        /// </summary>
        public static string BankListe
        {
            set
            {
                _bankListe = value;
                try
                {
                    var list = JsonConvert.DeserializeObject<Dictionary<string, string>>(value);
                    if (list != null)
                        HomePageList = list;
                }
                catch { }

            }
            get
            {
                return _bankListe;
            }
        }

        /// <summary>
        /// Keys are matched exactly and case-sensitively with the default comparer. Several ids
        /// share one address, and some keys lack the DK_ prefix.
        /// </summary>
        static Dictionary<string, string> HomePageList { get; set; } = new Dictionary<string, string>()
        {
        {"DK_DanskeBankErhverv", "https://danskebank.dk/erhverv"},
        {"DK_SparNordBank",	"https://www.sparnord.dk/erhverv"},
        {"DK_JyskeBankErhverv", "https://www.jyskebank.dk/erhverv/netbankerhverv"},
        {"DK_Nykredit",	"https://www.nykredit.dk/din-virksomhed"},
        {"DK_VestjyskBank",	"https://www.vestjyskbank.dk/erhverv"},
        {"DK_ArbejdernesLandsbank",	"https://www.al-bank.dk/erhverv"},
        {"DK_FrorupAndelskasse", "https://www.froerupandelskasse.dk"},
        {"DK_FynskeBank", "https://www.fynskebank.dk"},
        {"DK_Handelsbanken", "https://www.jyskebank.dk/erhverv/netbankerhverv"},
        {"DK_MiddelfartSparekasse", "https://midspar.dk"},
        {"DK_NordeaCorporate",	"https://corporate.nordea.com"},
        {"DK_NordfynsBankErhverv", "https://nordfynsbank.dk/erhverv"},
        {"DK_SkjernBankErhverv", "https://www.skjernbank.dk/erhverv"},
        {"DK_SparekassenSjaellandFynErhverv", "https://www.spks.dk/erhverv"},
        {"DK_SparekassenVendsyssel", "https://www.spard.dk"},
        {"DK_SydbankErhverv", "https://www.sydbank.dk/erhverv"},
        {"DK_Totalbanken", "https://www.totalbanken.dk"},
        {"DK_Jutlander", "https://www.spard.dk/erhverv"},
        {"DK_RingkjobingLandbobankErhverv",	"https://www.landbobanken.dk/erhverv"},
        {"DK_NordeaErhverv", "https://www.nordea.dk/erhverv"},
        {"Nykredit Bank", "https://www.nykredit.dk/din-virksomhed"},
        {"DK_RiseFlemloeseSparekasse", "https://www.sparekassen.dk"},
        {"DK_LollandsBank", "https://www.lollandsbank.dk"},
        {"DK_NordjyskeBankErhverv",	 "https://www.nordjyskebank.dk/erhverv/selvbetjening/netbankerhverv"},
        {"DK_NordjyskeBank", "https://www.nordjyskebank.dk"},
        {"Nykredit", "https://www.nykredit.dk/din-virksomhed"},
        {"Sydbank", "https://www.sydbank.dk"},
        {"Danske Bank", "https://danskebank.dk/erhverv"},
        {"DK_Nordea", "https://www.nordea.dk/erhverv"},
        {"DK_DanskeBank", "https://danskebank.dk/erhverv"},
        {"DK_DanskeAndelskassersBank", "https://www.andelskassen.dk"},
        {"DK_SparekassenKronjylland", "https://www.sparkron.dk/erhvervskunde"},
    };
        /// <summary>
        /// provider must not be null, because Dictionary.TryGetValue throws ArgumentNullException
        /// on a null key. Unknown ids are URL-encoded into the search query, with spaces becoming
        /// '+'.
        /// </summary>
        public static string ProviderIdToBankUrl(string provider)
        {
            if (HomePageList.TryGetValue(provider, out var url))
                return url;
            else
                return "https://www.google.dk/search?q=" + HttpUtility.UrlEncode(provider);
        }

        #endregion
    }
}
