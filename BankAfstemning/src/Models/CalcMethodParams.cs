/*
 * CalcMethodParams carries the switches for a reconciliation calculation: which balances to
 * validate, reserved-amount correction, tag filtering and reversal auto-matching.
 */
using System.Collections.Generic;

namespace BankAfstemning.Models
{

    public class CalcMethodParams
    {
        public bool BenytKontoSaldo { get; set; }

        public bool ValiderPrimo { get; set; }

        public bool ValiderPrior { get; set; }

        public bool ValiderUltimo { get; set; }

        public bool KorrigerForReserved { get; set; }

        public bool ShowAccountStat { get; set; }

        /// <summary>
        /// The default external transaction table is "FinPos" and the default link table is
        /// "DSExternalTransaction"; set these to point the calculation at other tables.
        /// </summary>
        public string ExternalTransactionTable { get; set; } = "FinPos";

        public string ExternalTransactionLink { get; set; } = "DSExternalTransaction";

        public SystemSettings SystemSetting { get; set; }

        public List<int> TagList { get; set; }

        public bool TilbageforAutoAfstem { get; set; }
    }
}
