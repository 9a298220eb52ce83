/*
 * Holds a finance posting id with its reconciliation note, who reconciled it, when, and the
 * AfstemID.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BankAfstemning.Models
{
    public class FinPos
    {
        public int FinPosId { get; set; }

        public string AfstemningsNote { get; set; }

        public string AfstemtAf { get; set; }

        public int? AfstemID { get; set; }

        public DateTime? AfstemtDen { get; set; }
    }
}
