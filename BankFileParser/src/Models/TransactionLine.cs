/*
 * Data holder for one parsed transaction with no logic. Belob, Saldo and Kurs are decimals.
 * BogfDato and ValorDato are DateTime values that default to DateTime.MinValue when unset. The
 * remaining fields are strings that stay null unless a parser fills them.
 */
using System;
using BankFileParser.Interfaces;

namespace BankFileParser.Models
{
    public class TransactionLine : ITransactionLine
    {
        public string Afsender { get; set; }

        public decimal Belob { get; set; }

        public decimal Saldo { get; set; }

        public DateTime BogfDato { get; set; }

        public string EkstraTekst { get; set; }

        public decimal Kurs { get; set; }

        public string LangTekst { get; set; }

        public string Linje { get; set; }

        public string Tekst { get; set; }

        public DateTime ValorDato { get; set; }

        public string Valutakode { get; set; }
        public string KtoPstLbNr { get; set; }
        public string BankRegNr { get; set; }
        public string BankkontoNr { get; set; }
        public string Type { get; set; }
    }
}
