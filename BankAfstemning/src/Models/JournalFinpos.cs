/*
 * Holds one journal finance posting: finance unit, account, text, date, amount, SporId and voucher
 * number.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BankAfstemning.Models
{
    public class JournalFinpos
    {
        public int FinselskabNr { get; set; }

        public string Art { get; set; }

        public string Tekst { get; set; }

        public DateTime Dato { get; set; }

        public decimal Belob { get; set; }

        public int SporId { get; set; }

        public string BilagsNr { get; set; }
    }
}
