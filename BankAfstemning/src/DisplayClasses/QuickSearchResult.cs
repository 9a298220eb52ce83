/*
 * Holds a search hit row with DisplayName captions for grid columns. It can also turn a numeric
 * match kind into a localized label from the resource file.
 */
using System.ComponentModel;

namespace BankAfstemning.DisplayClasses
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
        /// Casts the int to SearchMatchType and builds a resource key from the member name. For
        /// example, 3 becomes Modulus9, giving the key "EnumSearchMatchType_Modulus9". An undefined
        /// value such as 9 gives "EnumSearchMatchType_9", and GetString returns null for a missing
        /// key. Instance state is not used.
        /// </summary>
        public string SearchMatchTypeStr(int type)
        {
            return Properties.Resource.ResourceManager.GetString("EnumSearchMatchType_" + ((DisplayClasses.SearchMatchType)type).ToString());
        }
    }
}
