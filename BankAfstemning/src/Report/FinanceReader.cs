/*
 * Turns a finance-posting row into a RapportTransaction identified by finposid and tagged
 * HiddenSort 4. It also parses the row's comma-separated IdList column into LinkedTransactionIds.
 */
using System;
using System.Data.SqlClient;
using KonvBririZaToolbox.Db;
using BankAfstemning.Models;

namespace BankAfstemning.Report
{
    static class FinanceReader
    {
        public static int RapCount { get; set;}
        
        public static RapportTransaction Read(SqlDataReader reader)
        {
            var returnRapport =  new RapportTransaction(RapCount)
            {
                ExtText = reader.SafeGet<string>("Tekst"),
                BankNote = reader.SafeGet<string>("UserMessage"),
                BilagsNr = reader.SafeGet<string>("bilagsnr"),
                Saldo = reader.SafeGet<decimal>("Belob"),
                BankTransDate = reader.SafeGet<DateTime?>("Date"),
                Date = reader.SafeGet<DateTime>("bogforingsdato"),
                Id = reader.SafeGet<int>("finposid"),
                HiddenSort = 4,
                Ignored = reader.SafeGet<int>("Ignore") == 1,
                IsTilbageFoert = reader.SafeGet<int>("IsTilbageFoert") == 1,
                IsMapped = reader.SafeGet<int>("IsMapped") == 1 
            };

            // A database null gives an empty string from ToString, so such a row gets no linked
            // ids.
            var linkedIdList = reader["IdList"].ToString();
            if (!string.IsNullOrEmpty(linkedIdList))
            {
                var idList = linkedIdList.Split(',');
                foreach (var id in idList)
                {
                    // Example: "12,40" adds 12 and 40. A piece that is not an integer throws out
                    // of Read.
                    returnRapport.LinkedTransactionIds.Add(Convert.ToInt32(id));
                }
            }

            return returnRapport;
        }
    }
}
