/*
 * Declares the fields of a single posting, using the same names the format parsers' Map methods
 * fill on TransactionLine, such as BankRegNr, BankkontoNr, BogfDato, ValorDato, Belob, Saldo,
 * Tekst and EkstraTekst. Amounts, balance and Kurs are decimals, while both dates are non-nullable
 * DateTime values.
 */
using BankFileParser.Extensions;
using System;

namespace BankFileParser.Interfaces
{
    public interface ITransactionLine
    {
        string Afsender { get; set; }
        decimal Belob { get; set; }
        decimal Saldo { get; set; }
        DateTime BogfDato { get; set; }
        string EkstraTekst { get; set; }
        decimal Kurs { get; set; }
        string LangTekst { get; set; }
        string Linje { get; set; }
        string Tekst { get; set; }
        DateTime ValorDato { get; set; }
        string Valutakode { get; set; }
        string KtoPstLbNr { get; set; }
        string BankRegNr { get; set; }
        string BankkontoNr { get; set; }
        string Type { get; set; }
    }
}
