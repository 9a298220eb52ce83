namespace KonvBririZaToolbox
{
    /// <summary>
    /// Indeholder data for service egenskaber
    /// </summary>
    public class ServiceDetaljer
    {
        /// <summary>
        /// Debitornummer for service
        /// </summary>
        public string Debitor { get; set; }
        /// <summary>
        /// Service nummer
        /// </summary>
        public string ServiceNr { get; set; }
    }
}
