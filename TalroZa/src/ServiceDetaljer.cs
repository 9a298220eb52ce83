/*
 * Holds the customer and service numbers parsed from the license parameter blob.
 */
namespace TalroZa
{
    public class ServiceDetaljer
    {

        public string Debitor { get; set; }

        public string ServiceNr { get; set; }
    }
}
