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
        /// Reloads the list in old mode. It returns the unreconciled postings dated from basisDate
        /// up to, but not including, fromDate.
        /// </summary>
        public void GetOldTransactions(int accountId, DateTime fromDate, DateTime basisDate,
            bool benytValuta, string tableName, string linkTableName)
        {
            Clear();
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
                            Add(ReadTransaction(reader));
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
