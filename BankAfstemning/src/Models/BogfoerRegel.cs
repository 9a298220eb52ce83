/*
 * BogfoerRegel is a posting rule: a name, priority, match pattern, finance unit, account, voucher
 * alias and posting text, with display names for grid columns.
 */
using System.ComponentModel;
using KonvToolbox;
using KonvBririZaToolbox.Kode;

namespace BankAfstemning.Models
{
    public class BogfoerRegel
    {
        [DisplayName("Navn")]
        public CData Navn { get; set; }

        [DisplayName("Prioritet")]
        public int Prioritet { get; set; }

        [DisplayName("Regel")]
        public string Pattern { get; set; }

        [DisplayName("Finansenhed")]
        public string Finselskabnr { get; set; }

        [DisplayName("Konto")]
        public CData Art { get; set; }

        [DisplayName("Bilagsalias")]
        public CData BilagsAlias { get; set; }

        [DisplayName("Bogføringstekst")]
        public CData BogforTekst { get; set; }
    }
}
