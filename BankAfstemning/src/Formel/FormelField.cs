/*
 * Holds one row of account and transaction data with DisplayName captions for grid columns. No
 * behavior is attached. Values are filled and read by other code through the setters.
 */
using System.ComponentModel;

namespace BankAfstemning.Formel
{
    public class FormelField
    {
        [DisplayName("Finansenhed")]
        public int? FinSelskabNr { get; set; }

        /// <summary>
        /// Captioned "Konto" here, while AlarmField captions its Art property "Kontonr.".
        /// </summary>
        [DisplayName("Konto")]
        public string Art { get; set; }

        [DisplayName("Tekst")]
        public string Tekst { get; set; }

        /// <summary>
        /// Nullable, so a missing amount shows as an empty cell rather than 0.
        /// </summary>
        [DisplayName("Beløb")]
        public decimal? Belob { get; set; }

        [DisplayName("Kontonavn")]
        public string Kontonavn { get; set; }

        [DisplayName("Kontoalias")]
        public string Kontoalias { get; set; }     
        
        [DisplayName("Reg.Nr.")]
        public string BankCode { get; set; }

        [DisplayName("Kontonr.")]
        public string AccountNumber { get; set; }

        [DisplayName("Transaktionstype")]
        public string TransactionType { get; set; }

        [DisplayName("Finansenhedsgruppe")]
        public string FinSelskabsGruppe { get; set; }

        [DisplayName("Ekstradata")]
        public string ExtraData { get; set; }

        [DisplayName("Bank")]
        public string Provider { get; set; }

        [DisplayName("Gruppenavne")]
        public string GruppeNavne { get; set; }

        /// <summary>
        /// The property is named UserMessage but appears under the caption "Note".
        /// </summary>
        [DisplayName("Note")]
        public string UserMessage { get; set; }
    }
}
