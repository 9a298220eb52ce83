/*
 * Describes one liquidity account as a display row. Each DisplayName attribute gives the caption a
 * data-bound grid uses for that property, so, for example, CheckKontoId is shown as "Id" and
 * PIRegNr as "Reg.Nr.".
 */
using System.ComponentModel;

namespace BankAfstemningUI.DisplayClasses
{
    public class LikvidAccount
    {
        [DisplayName("Id")]
        public int CheckKontoId { get; set; }
        [DisplayName("Likvidkontonavn")]
        public string CheckKontoNavn { get; set; }
        [DisplayName("Finansenhed")]
        public int FinSelskabNr { get; set; }
        [DisplayName("Finansenhednavn")]
        public string Finenhedsnavn { get; set; }
        [DisplayName("Bank")]
        public string PengeInstitut { get; set; }
        [DisplayName("Reg.Nr.")]
        public string PIRegNr { get; set; }
        [DisplayName("Bank Kontonr")]
        public string PIKontoNr { get; set; }
        [DisplayName("Konto")]
        public string Art { get; set; }
        [DisplayName("Kontonavn")]
        public string ArtNavn { get; set; }
        [DisplayName("likvidstatus")]
        public string LikvidStatus { get; set; }
    }
}
