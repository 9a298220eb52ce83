/*
 * Turns query rows into bank-side RapportTransaction objects. Each object is built with the shared
 * static RapCount and tagged HiddenSort 12. Read expects the column aliases that BankDataFetch
 * produces, Bankreader expects a different column set, and FinposIdReader returns one int column.
 */
using System;
using System.Data.SqlClient;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;

namespace BankAfstemning.Report
{
    static class BankReader
    {
        /// <summary>
        /// Shared by every row read. Nothing in this class changes it, so callers set it before
        /// reading.
        /// </summary>
        public static int RapCount { get; set; }

        /// <summary>
        /// Stored flags become true only when the column value is exactly 1. BankTransDate is
        /// nullable because the Date subquery can return null.
        /// </summary>
        public static RapportTransaction Read(SqlDataReader reader)
        {
            return new RapportTransaction(RapCount)
            {
                ExtText = reader.SafeGet<string>("Text"),
                Saldo = reader.SafeGet<decimal>("Amount"),
                BankNote = reader.SafeGet<string>("UserMessage"),
                Date = reader.SafeGet<DateTime>("bogforingsdato"),
                Id = reader.SafeGet<int>("DSBankTransactionId"),
                HiddenSort = 12,
                BankTransDate = reader.SafeGet<DateTime?>("Date"),
                Ignored = reader.SafeGet<int>("Ignore") == 1,
                IsTilbageFoert = reader.SafeGet<int>("IsTilbageFoert") == 1,
                IsMapped = reader.SafeGet<int>("IsMapped") == 1 
            };
        }

        public static int FinposIdReader(SqlDataReader reader)
        {
            return reader.SafeGet<int>("FinPosId");
        }

        /// <summary>
        /// Same shape as Read, except the text and amount go into BankText and BankAmount rather
        /// than ExtText and Saldo. The dates come from the Date and BankTransDate columns.
        /// </summary>
        public static RapportTransaction Bankreader(SqlDataReader reader)
        {
            return new RapportTransaction(RapCount)
            {
                BankText = reader.SafeGet<string>("Text"),
                BankAmount = reader.SafeGet<decimal>("Amount"),
                Date = reader.SafeGet<DateTime>("Date"),
                BankNote = reader.SafeGet<string>("UserMessage"),
                BankTransDate = reader.SafeGet<DateTime?>("BankTransDate"),
                Id = reader.SafeGet<int>("DSBankTransactionId"),
                HiddenSort = 12,
                Ignored = reader.SafeGet<int>("Ignore") == 1,
                IsTilbageFoert = reader.SafeGet<int>("IsTilbageFoert") == 1,
                IsMapped = reader.SafeGet<int>("IsMapped") == 1 
            };
        }
    }
}
