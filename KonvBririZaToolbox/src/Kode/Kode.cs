namespace KonvBririZaToolbox.Kode
{
    /// <summary>
    /// One row of the housing system's code table Kode.
    /// </summary>
    public class Kode
    {
        public int KodeId { get; set; }
        public string KodeTabel { get; set; }
        /// <summary>
        /// A missing group reads as 0.
        /// </summary>
        public int KodeTabelGruppe { get; set; }
        public string KodeTekst { get; set; }
        /// <summary>
        /// A missing value counts as visible.
        /// </summary>
        public bool Synlig { get; set; }
    }
}
