/*
 * Holds one quick-search hit for display, with Danish column captions, and maps a match-type
 * number to a resource string.
 */
using System.ComponentModel;
using BankAfstemning.Properties;

namespace BankAfstemning.Models
{
    public class QuickSearchResult
    {
        [DisplayName("Placering")]
        public string Placering { get; set; }

        [DisplayName("Transaktionsid")]
        public int TransactionId { get; set; }

        [DisplayName("Bogføringsdato")]
        public System.DateTime Date { get; set; }

        [DisplayName("Bogføringstekst")]
        public string Text { get; set; }

        [DisplayName("Beløb")]
        public decimal Amount { get; set; }

        [DisplayName("Skal ikke afstemmes")]
        public bool Ignore { get; set; }

        [DisplayName("Afstemt")]
        public bool IsMapped { get; set; }

        [DisplayName("Tilbageførsel")]
        public bool IsTilbageFoert { get; set; }

        [DisplayName("Matchningstype")]
        public string MatchType { get; set; }

        [DisplayName("Konto")]
        public string Art { get; set; }

        [DisplayName("Finansenhed")]
        public int? FinselskabNr { get; set; }

        /// <summary>
        /// Builds a resource key from the SearchMatchType name. A value that is not a defined
        /// member becomes its number, so 99 gives "EnumSearchMatchType_99".
        /// ResourceManager.GetString returns null for a key it does not have. The method uses no
        /// instance state.
        /// </summary>
        public string SearchMatchTypeStr(int type)
        {
            return Resource.ResourceManager.GetString("EnumSearchMatchType_" + ((SearchMatchType)type));
        }
    }
}
