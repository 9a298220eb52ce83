/*
 * Holds one bank account status row for display, combining account identity, balances, sync
 * timestamps and reconciliation dates. DisplayName gives each grid column its caption. Nullable
 * fields show as empty when no value is known.
 */
using System;
using System.ComponentModel;

namespace BankAfstemning.Formel
{
    public class AlarmField
    {
        [DisplayName("Finansenhed")]
        public int? FinSelskabNr { get; set; }

        [DisplayName("Bankkontonavn")]
        public string BankKontonavn { get; set; }

        /// <summary>
        /// Captioned "Kontonr." while AccountNumber is captioned "BankKontonr.", so these two
        /// similar labels belong to different fields.
        /// </summary>
        [DisplayName("Kontonr.")]
        public string Art { get; set; }

        /// <summary>
        /// Nullable, so an empty cell is distinct from a limit of 0.
        /// </summary>
        [DisplayName("Kredit ramme")]
        public decimal? KreditRamme { get; set; }

        [DisplayName("Kontonavn")]
        public string Kontonavn { get; set; }

        [DisplayName("Reg.Nr.")]
        public string BankCode { get; set; }

        [DisplayName("BankKontonr.")]
        public string AccountNumber { get; set; }

        [DisplayName("Finansenhedsgruppe")]
        public string FinSelskabsGruppe { get; set; }

        [DisplayName("Bank")]
        public string Provider { get; set; }

        /// <summary>
        /// Not nullable, so an unset balance shows 0 rather than an empty cell.
        /// </summary>
        [DisplayName("Tilgængelig")]
        public decimal AvailableBalance { get; set; }

        [DisplayName("Saldo")]
        public decimal BookedBalance { get; set; }

        /// <summary>
        /// The three sync timestamps are separate values: last sync, last bank-side sync and last
        /// successful sync. They can differ when a sync fails.
        /// </summary>
        [DisplayName("Sidst synk.")]
        public DateTime? LastSyncronized { get; set; }

        [DisplayName("Sidst banksynk.")]
        public DateTime? LastBankSync { get; set; }

        [DisplayName("Sidst synk. ok")]
        public DateTime? LastSyncronizedOk { get; set; }

        [DisplayName("Sidste synk. resultat")]
        public string LastSyncronizedResult { get; set; }

        [DisplayName("Sidste post dato")]
        public DateTime? SidstePostDato { get; set; }
        
        /// <summary>
        /// Kept as a raw nullable int code; no mapping to text is done here.
        /// </summary>
        [DisplayName("Likvidkonto status")]
        public int? LikvidStatus { get; set; }

        [DisplayName("Afstemt til dato")]
        public DateTime? AfstemtTilDato { get; set; }

        [DisplayName("Sidste godkendt dato")]
        public DateTime? GodkendtSidstDato { get; set; }

        [DisplayName("Gruppenavne")]
        public string GruppeNavne { get; set; }

        [DisplayName("BankKonto status")]
        public string BankKontoStatus { get; set; }
    }
}
