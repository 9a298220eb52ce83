using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BankAfstemning.Extensions;
using BankAfstemning.Models;
using BulkExecute;
using KonvBririZaToolbox.Db;

namespace BankAfstemning
{
    public partial class ExternalTransactionList : List<ExternalTransaction>
    {
        
        /// <summary>
        /// Adds the unreconciled postings dated from basisDate up to, but not including, fromDate,
        /// as the bank side adds its earlier lines; postings already in the list are not added again.
        /// </summary>
        public void GetOldTransactions(int accountId, DateTime fromDate, DateTime basisDate,
            bool benytValuta, string tableName, string linkTableName)
        {
            try
            {
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var cmd = BaSqlCommand.GetSqlCommand(
                        GetExternalTransactionsSql(accountId, fromDate, basisDate, benytValuta, tableName, linkTableName, true),
                        conn);
                    conn.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var itm = ReadTransaction(reader);
                            if (TrueForAll(i => i.TransactionId != itm.TransactionId))
                                Add(itm);
                        }
                        conn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }
    }
}
