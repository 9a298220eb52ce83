/*
 * Both methods total one amount column of a caller-named table for one Finselskabnr and Art, and
 * return the sum as a decimal. Their SQL is the same except for the date test: the primo total
 * takes rows booked strictly before fromDate, and the ultimo total takes rows booked on or before
 * todate. For the same date, the two totals therefore differ by exactly the rows booked on that
 * date. Each call opens and disposes its own connection and reads the single aggregate row.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using KonvBririZaToolbox.Db;

namespace BankAfstemning.Utility
{
    public static class FinansSum
    {
        /// <summary>
        /// Get the aggregated value from all transactions before the from date.
        /// </summary>
        /// <param name="connectionString">Connection String</param>
        /// <param name="finSelskabNr">Finance Company number</param>
        /// <param name="art"></param>
        /// <param name="fromDate">From Date</param>
        /// <param name="usevaluta">Is UseValuta</param>
        /// <param name="tableName">Table containing transaction to check</param>
        /// <returns></returns>
        public static decimal FetchPrimoSaldoStatuskonto(string connectionString, int finSelskabNr, string art,
            DateTime fromDate, bool usevaluta, string tableName)
        {
            decimal summension;
            summension = 0;
            var sql = new StringBuilder();
            sql.AppendLine("  Select ");
            // usevaluta selects the column belobVal instead of belob. The inner coalesce counts
            // null amounts as 0. The outer one turns the null sum of an empty selection into 0, so
            // a company with no matching rows yields 0 rather than a null value for GetDecimal.
            sql.AppendLine("   coalesce(sum(coalesce(belob" + (usevaluta ? "Val" : "") + ",0)),0) ");
            sql.AppendLine("  from " + tableName + " P  (NOLOCK) ");
            sql.AppendLine($"  where P.Finselskabnr = {finSelskabNr}");
            // Art is passed as a parameter. A null art is sent as DBNull, and under SQL's default
            // null comparison rules no row then matches, so the result is 0.
            sql.AppendLine("  and P.Art = @art");
            // Change to "before from date" - since UI also changed.
            sql.AppendLine("  and bogforingsdato < " + SqlHelper.ConvertToSqlString(fromDate));

            try
            {
                using (
                    var con =
                        new SqlConnection(connectionString))
                {
                    var cmd = BaSqlCommand.GetSqlCommand(sql.ToString(), con);
                    cmd.Parameters.AddWithValue("@art", (object)art ?? DBNull.Value);

                    con.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // A sum without GROUP BY returns one row even when nothing matches, so
                        // this read succeeds and the coalesced 0 is returned.
                        if (reader.Read())
                        {
                            summension = reader.GetDecimal(0);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }


            return summension;
        }

        public static decimal FetchUltimoSaldoStatuskonto(string connectionString, int finSelskabNr, string art,
            DateTime todate, bool usevaluta, string tableName)
        {
            decimal summension;
            summension = 0;

            var sql = new StringBuilder();
            sql.AppendLine("  Select ");
            sql.AppendLine("   coalesce(sum(coalesce(belob" + (usevaluta ? "Val" : "") + ",0)),0) ");
            sql.AppendLine("  from " + tableName + " P  (NOLOCK) ");
            sql.AppendLine($"  where P.Finselskabnr = {finSelskabNr}");
            sql.AppendLine("  and P.Art = @art");
            // This uses <= where the primo query uses <, so a row booked on todate itself is
            // included here.
            sql.AppendLine("  and bogforingsdato <= " + SqlHelper.ConvertToSqlString(todate));

            try
            {
                using (
                    var con =
                        new SqlConnection(connectionString))
                {
                    var cmd = BaSqlCommand.GetSqlCommand(sql.ToString(), con);
                    cmd.Parameters.AddWithValue("@art", (object)art ?? DBNull.Value);

                    con.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            summension = reader.GetDecimal(0);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return summension;
        }
    }
}
