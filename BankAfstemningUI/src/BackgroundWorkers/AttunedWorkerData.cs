using System;
using BankAfstemning;
using BankAfstemning.Models;

namespace BankAfstemningUI.BackgroundWorkers
{
    /// <summary>
    /// Bærer udtryk med parametre til det arbejde der skal udføres isoleret i baggrunden ikke UIThreaden
    /// </summary>
    public class AttunedWorkerData
    {
        /// <summary>
        /// Liste over konti der skal analyseres, hvorvidt de er "afstemt" eller ej
        /// </summary>
        public ExternalAccountList? AccountList { get; set; }

        /// <summary>
        /// Parametre som bestemmer, hvordan kalkulationerne udføres når vi finder ud af hvilke konti der er "afstemt"
        /// </summary>
        public CalcMethodParams? CalcParams { get; set; }

        /// <summary>
        /// Bestemmer fraDatoen for hvilken periode vi er interesseret i at arbejde med
        /// </summary>
        public DateTime FromDate { get; set; }

        /// <summary>
        /// Bestemmer tilDatoen for hvilken periode vi er interesseret i at arbejde med
        /// </summary>
        public DateTime ToDate { get; set; }
    }
}
