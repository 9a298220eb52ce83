/*
 * Holds one finance entity's number and name with three counts labelled Afstemte, Uafstemte and
 * Total, for display; DisplayName attributes supply the column captions a bound view shows.
 */
using System.ComponentModel;
using KonvBririZaToolbox.Db;

namespace BankAfstemningUI.DisplayClasses
{
    public class FinansenhedsData
    {
        [DisplayName("Finansenhed")]
        public int Finselskabnr { get; set; }
        [DisplayName("Navn")]
        public string Finselskabnavn { get; set; }
        [DisplayName("Afstemte")]
        public int Afstemte { get; set; }
        [DisplayName("Uafstemte")]
        public int Uafstemte { get; set; }
        [DisplayName("Total")]
        public int Total { get; set; }
    }
}
