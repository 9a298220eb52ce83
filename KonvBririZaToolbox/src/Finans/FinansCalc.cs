/*
 * Four static methods sum FinPos.belob for one company and Art, each opening its own connection
 * and reading a single aggregate row. The Primo variants count postings dated strictly before
 * fromDate; the Ultimo variants count those up to and including todate. The two plain variants
 * join FinKtoPlanArter and set a lower date bound per row from the account's code group, while the
 * Statuskonto variants have no lower bound. Art goes in as the @art parameter; the company number
 * and dates are written into the SQL text through string formatting and SqlHelper.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using KonvBririZaToolbox.Db;

namespace KonvBririZaToolbox.Finans
{
    /// <summary>
    /// Computes ledger balances by summing FinPos amounts for one company and one Art. Every method
    /// returns 0 when nothing matches; a failed connection or query throws to the caller.
    /// </summary>
    public class FinansCalc
    {
        public static decimal FetchPrimoSaldo(string connectionString, int finSelskabNr, string art, DateTime fromDate)
        {
            decimal belob;
            belob = 0;
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("  Select ");
            // The inner coalesce counts a NULL belob as 0 and the outer one turns an empty match
            // into 0, so the query returns one non-null row. NOLOCK reads without shared locks, so
            // uncommitted postings can be included in the total.
            sql.AppendLine("   coalesce(sum(coalesce(belob,0)),0) ");
            sql.AppendLine("  from FinPos P  (NOLOCK) ");
            sql.AppendLine("    join FinKtoPlanArter FK (NOLOCK) on (fk.FinKtoPlanArterId = p.FinKtoPlanArterId)");
            sql.AppendLine(string.Format("  where P.Finselskabnr = {0}",finSelskabNr));
            sql.AppendLine("  and P.Art = @art");
            // Strict <, so postings on fromDate itself belong to the period and not to the opening
            // balance; the literal includes the time of day.
            sql.AppendLine("  and bogforingsdato < " + SqlHelper.ConvertToSqlString(fromDate));
            // The bound is chosen per row from the kodetabelgruppe of that row's account type:
            // groups 3 and 4 reach back to 1900-01-01, so all history counts; other groups start
            // at the latest FinRegnskabsAar beginning on or before fromDate. If no such year
            // exists the subquery yields NULL, the comparison is unknown and the row is left out.
            sql.AppendLine(" and  BogforingsDato >= case (select kodetabelgruppe from kode (NOLOCK) where kodeid = fk.Kontotype)");
            sql.AppendLine("                          when 3 then '1900-01-01'");
            sql.AppendLine("                          when 4 then '1900-01-01'");
            sql.AppendLine("                          else (select TOP 1 FA.DatoFra from FinRegnskabsAar FA (NOLOCK) ");
            sql.AppendLine(string.Format("            where fa.FinSelskabNr = {0} and fa.Datofra <= {1} order by fa.Datofra desc)", finSelskabNr, SqlHelper.ConvertToSqlString(fromDate)));
            sql.AppendLine("                      end ");

            try
            {
                using var conn = new SqlConnection(connectionString);
                var command = new SqlCommand(sql.ToString(), conn);
                // A null art becomes DBNull, and P.Art = NULL is never true in SQL, so the sum
                // comes back as 0.
                command.Parameters.AddWithValue("@art", (object)art ?? DBNull.Value);
                conn.Open();
                // using var disposes the reader and then the connection when the method returns or
                // throws.
                using var reader = command.ExecuteReader();
                if (reader.Read())
                {
                    belob = reader.GetDecimal(0);
                }
                
            }
            catch
            {
                throw;
            }
            return belob;
        }

        /// <summary>
        /// Uses todate as the upper bound but fromdate to pick the fiscal year start, so for an
        /// ordinary account the result covers postings from that year's start through todate; a
        /// todate at midnight leaves out later postings on that day.
        /// </summary>
        public static decimal FetchUltimoSaldo(string connectionString, int finSelskabNr, string art, DateTime fromdate, DateTime todate)
        {
            decimal belob;
            belob = 0;
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("  Select ");
            sql.AppendLine("   coalesce(sum(coalesce(belob,0)),0) ");
            sql.AppendLine("  from FinPos P  (NOLOCK) ");
            sql.AppendLine("    join FinKtoPlanArter FK (NOLOCK) on (fk.FinKtoPlanArterId = p.FinKtoPlanArterId)");
            sql.AppendLine(string.Format("  where P.Finselskabnr = {0}", finSelskabNr));
            sql.AppendLine("  and P.Art = @art");
            sql.AppendLine("  and bogforingsdato <= " + SqlHelper.ConvertToSqlString(todate));
            sql.AppendLine(" and  BogforingsDato >= case (select kodetabelgruppe from kode (NOLOCK) where kodeid = fk.Kontotype)");
            sql.AppendLine("                          when 3 then '1900-01-01'");
            sql.AppendLine("                          when 4 then '1900-01-01'");
            sql.AppendLine("                          else (select TOP 1 FA.DatoFra from FinRegnskabsAar FA (NOLOCK) ");
            sql.AppendLine(string.Format("            where fa.FinSelskabNr = {0} and fa.Datofra <= {1} order by fa.Datofra desc)", finSelskabNr, SqlHelper.ConvertToSqlString(fromdate)));
            sql.AppendLine("                      end ");

            try
            {
                using var conn = new SqlConnection(connectionString);
                var command = new SqlCommand(sql.ToString(), conn);
                command.Parameters.AddWithValue("@art", (object)art ?? DBNull.Value);
                conn.Open();
                using var reader = command.ExecuteReader();
                if (reader.Read())
                {
                    belob = reader.GetDecimal(0);
                }
            }
            catch
            {
                throw;
            }
            return belob;
        }

        /// <summary>
        /// No join and no lower bound: every posting for the company and Art before fromDate
        /// counts, whatever the account type.
        /// </summary>
        public static decimal FetchPrimoSaldoStatuskonto(string connectionString, int finSelskabNr, string art, DateTime fromDate)
        {
            decimal belob;
            belob = 0;
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("  Select ");
            sql.AppendLine("   coalesce(sum(coalesce(belob,0)),0) ");
            sql.AppendLine("  from FinPos P  (NOLOCK) ");
            sql.AppendLine(string.Format("  where P.Finselskabnr = {0}", finSelskabNr));
            sql.AppendLine("  and P.Art = @art");
            sql.AppendLine("  and bogforingsdato < " + SqlHelper.ConvertToSqlString(fromDate));

            try
            {
                using var conn = new SqlConnection(connectionString);
                var command = new SqlCommand(sql.ToString(), conn);
                command.Parameters.AddWithValue("@art", (object)art ?? DBNull.Value);
                conn.Open();
                using var reader = command.ExecuteReader();
                if (reader.Read())
                {
                    belob = reader.GetDecimal(0);
                }

            }
            catch
            {
                throw;
            }
            return belob;
        }

        /// <summary>
        /// Sums every posting for the company and Art up to and including todate, with no lower
        /// bound.
        /// </summary>
        public static decimal FetchUltimoSaldoStatuskonto(string connectionString, int finSelskabNr, string art, DateTime fromdate, DateTime todate)
        {
            decimal belob;
            belob = 0;
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("  Select ");
            sql.AppendLine("   coalesce(sum(coalesce(belob,0)),0) ");
            sql.AppendLine("  from FinPos P  (NOLOCK) ");
            sql.AppendLine(string.Format("  where P.Finselskabnr = {0}", finSelskabNr));
            sql.AppendLine("  and P.Art = @art");
            sql.AppendLine("  and bogforingsdato <= " + SqlHelper.ConvertToSqlString(todate));

            try
            {
                using var conn = new SqlConnection(connectionString);
                var command = new SqlCommand(sql.ToString(), conn);
                command.Parameters.AddWithValue("@art", (object)art ?? DBNull.Value);
                conn.Open();
                using var reader = command.ExecuteReader();
                if (reader.Read())
                {
                    belob = reader.GetDecimal(0);
                }
            }
            catch
            {
                throw;
            }
            return belob;
        }
    }
}
