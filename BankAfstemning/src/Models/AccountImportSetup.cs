/*
 * Import settings keyed by FinselskabNr and Art, with an InvertAmount flag; GetAsXml serializes
 * the whole object to an XML string.
 */
using KonvToolbox;

namespace BankAfstemning.Models
{
    public class AccountImportSetup
    {
        public int FinselskabNr { get; set; }

        public string Art { get; set; }
        public bool InvertAmount { get; set; }

        public string GetAsXml()
        {
            return SerializerHelper.SaveToXmlString(this);
        }
    }
}
