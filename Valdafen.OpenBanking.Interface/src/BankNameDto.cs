/*
 * Pairs a ProviderId with a bank name and country code.
 */
namespace Valdafen.OpenBanking.Interface
{
    public class BankNameDto
    {
        public string ProviderId { get; set; }
        public string BankName { get; set; }
        public string CountryCode { get; set; }
    }
}
