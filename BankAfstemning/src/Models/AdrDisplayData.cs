/*
 * Display data pairing an optional FinselskabNr with an Art string.
 */
namespace BankAfstemning.Models
{
    public class AdrDisplayData
    {
        public int? FinselskabNr { get; set; }
        public string Art { get; set; }
    }
}
