/*
 * A rule with a name, comment, priority and pattern string; each DisplayName attribute supplies
 * the Danish caption for its property.
 */
using System.ComponentModel;
using KonvToolbox;

namespace BankAfstemning.Models
{
    public class AlarmRegel
    {
        [DisplayName("Navn")] public CData Navn { get; set; }
        [DisplayName("Kommentar")] public CData Kommentar { get; set; }
        [DisplayName("Prioritet")] public int Prioritet { get; set; }
        [DisplayName("Regel")] public string Pattern { get; set; }
    }
}
