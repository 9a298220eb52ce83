/*
 * Converts a parsed TransactionLine into either a BankTransaction tied to a bank account id or a
 * FinancialTransaction that records the same id as FinPosId.
 */
using System;
using BankAfstemning.Models;
using BankFileParser.Models;

namespace BankFileParser.Extensions
{
    public static class TransactionLineExt
    {
        public static BankTransaction ToBankTransaction(this TransactionLine transactionLine, int bankAccountId)
        {
            // ExtraData joins EkstraTekst and LangTekst with Environment.NewLine, so it contains
            // that newline even when both texts are empty.
            var bankTransaction = new BankTransaction
            {
                Amount = transactionLine.Belob,
                CreationDate = transactionLine.BogfDato,
                Currency = transactionLine.Valutakode,
                Date = transactionLine.ValorDato,
                Text = transactionLine.Tekst,
                ExtraData = transactionLine.EkstraTekst + Environment.NewLine + transactionLine.LangTekst,
                Type = transactionLine.Type,
                Balance = transactionLine.Saldo,
                BankAccountId = bankAccountId,
            };
            bankTransaction.Taint();
            return bankTransaction;
        }

        public static FinancialTransaction ToExternalTransaction(this TransactionLine transactionLine, int bankAccountId)
        {
            // Carries over only amount, booking date, text and currency. ValorDato, Type, Saldo
            // and the extra texts are not mapped, and AfstemtJN starts as "N".
            var externalTransaction = new FinancialTransaction
            {
                Belob = transactionLine.Belob,
                BogforingsDato = transactionLine.BogfDato,
                Tekst = transactionLine.Tekst,
                ValutaEnhed = transactionLine.Valutakode,
                AfstemtJN = "N",
                FinPosId = bankAccountId
            };
            return externalTransaction;
        }
    }
}
