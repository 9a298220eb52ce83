/*
 * Holds the input for a move-out guide run: the tenant id, optional codes and dates, and the
 * user's initials. Null values leave their Lejer columns untouched.
 */
using System;

namespace KonvBririZaToolbox.ForretningsgangStatus
{
    public class Fraflytningsdata
    {
        public int LejerId { get; set; }
        public int? OpsigelsesAarsag { get; set; }
        public int? OpsigelsesVarsel { get; set; }
        public int? FraflytningsAarsag { get; set; }
        public int? IstandPeriode { get; set; }
        public string BrugerInit { get; set; }
        public DateTime? FraflytningDato { get; set; }
        public DateTime? OpsigelsesDato { get; set; }
        public DateTime? FraFlytDatoOnsket { get; set; }
    }
}
