/*
 * Builds and runs SQL Server queries that fetch one linked account's bank transactions. Each query
 * reads rows through BankReader.Read into RapportTransaction lists. RapportTransactions covers a
 * date range, and its loadall flag and the UseLazyLoadOnReport flag decide how the mapping columns
 * are computed. In lazy mode, when loadall is false, the first query returns null placeholders. A
 * second grouped query then fills IsMapped and BankTransDate on the rows already read.
 * OldRapportTransactions fetches earlier transactions that are still open.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;

namespace BankAfstemning.Report
{
    static class BankDataFetch
    {
        /// <summary>
        /// With loadall true, the query is a flat select: IsMapped is the stored flag and Date is
        /// always computed. With loadall false, the same select is wrapped in an outer query, and
        /// IsMapped is kept only when a mapped external posting dated before til exists.
        /// </summary>
        public static List<RapportTransaction> RapportTransactions(DateTime fra, DateTime til, bool loadall, ExternalAccount account, BririZaDatabase valdafenDb)
        {
            var sb = new StringBuilder();
            // Opens the derived table that is closed again under the same condition further down,
            // so the parentheses always balance.
            if (!loadall)
            {
                sb.AppendLine("SELECT DSBankTransactionId,DSBankAccountId, bogforingsdato, Date, CreationDate, Currency, Text, UserMessage, Amount, Ignore, ");
                // Example: a row with a stored IsMapped of 1 but no mapped posting before til gets
                // a null Finposid here, so it reads as 0. In lazy mode Finposid is always null, so
                // every row starts at 0 until the mapping pass overwrites it.
                sb.AppendLine("case when Finposid is null then 0 else IsMapped end IsMapped, IsTilbageFoert from(");
            }
            sb.AppendLine("\t\t SELECT fp.DSBankTransactionId,");
            sb.AppendLine("           fp.DSBankAccountId,");
            sb.AppendLine("           fp.Date as bogforingsdato,");
            sb.AppendLine("           fp.CreationDate,");
            sb.AppendLine("           fp.Currency,");
            sb.AppendLine("           fp.Text,");
            sb.AppendLine("           fp.UserMessage,");
            sb.AppendLine("           fp.Amount,");

            if(!loadall)
            {
                // The null placeholder still gives the outer select its Finposid column.
                if (ExperimentalFeatures.Instance.IsExperimentalTypeActive(BankafstemningEnum.Experimental.UseLazyLoadOnReport))
                {
                    sb.AppendLine("\tnull as finposid,");
                }
                else
                {
                    // Only whether this subquery finds a row matters, because the outer CASE tests
                    // for null. Top 1 without an ORDER BY picks any posting mapped to this bank
                    // transaction and dated before til.
                    sb.AppendLine(" (select top 1 f.finposid from " + account.ExternalTableName + " f (NOLOCK)");
                    sb.AppendLine("\t\t       join dstransactionmapping dsm (NOLOCK) on (f.Finposid = dsm.DSExternTransactionId)");
                    sb.AppendLine("\t\t\t   where  f.Bogforingsdato <  " + til.ConvertToSqlString());
                    sb.AppendLine("\t\t\t   and fp.dsbanktransactionId = dsm.dsbanktransactionId");
                    sb.AppendLine("\t\t\t   ) as finposid,");
                }                
            }

            sb.AppendLine("           COALESCE(FP.ignore, 0) AS Ignore,");
            sb.AppendLine("           COALESCE(FP.ismapped, 0) AS IsMapped,");
            sb.AppendLine("           COALESCE(FP.IsTilbageFoert, 0) AS IsTilbageFoert");
            // Date becomes BankTransDate in BankReader.Read. It holds the latest mapped external
            // posting dated after til, and it is null when there is none.
            if (ExperimentalFeatures.Instance.IsExperimentalTypeActive(BankafstemningEnum.Experimental.UseLazyLoadOnReport) && !loadall)
            {
                sb.AppendLine("  , null AS Date");
            }
            else
            {
                sb.AppendLine("  ,   (select max(FP1.bogforingsdato)  FROM   dstransactionmapping dsm1 (nolock) join  " + account.ExternalTableName + " FP1 (NOLOCK) on (fp1.finposid = dsm1.DSExternTransactionId)  WHERE  dsm1.DSBankTransactionId = fp.dsbanktransactionId and fp1.Bogforingsdato >  " + til.ConvertToSqlString() + ") AS Date");
            }

            sb.AppendLine("    FROM DSBankTransaction FP (NOLOCK)");
            // An account with no LinkedAccountId queries id 0.
            sb.AppendLine($"   WHERE FP.DSBankAccountId = {account.LinkedAccountId ?? 0}");
            // BETWEEN includes both fra and til.
            sb.AppendLine("\t\t AND FP.Date BETWEEN " + fra.ConvertToSqlString() + " and " + til.ConvertToSqlString());
            if (!loadall)
            {
                sb.AppendLine("    ) tmp ");
            }
            var bankPosts = BririZaDatabase.GetData(valdafenDb.DbConnection, sb.ToString(), BankReader.Read, true);

            // The mapping pass runs only in the case that put null placeholders into the first
            // query.
            if (ExperimentalFeatures.Instance.IsExperimentalTypeActive(BankafstemningEnum.Experimental.UseLazyLoadOnReport) && !loadall)
            {
                var sbMapp = new StringBuilder();
                // Type 1 rows carry the first mapped posting before the end date, and type 2
                // rows carry the latest one after the end date. The min and max values keep only
                // the matching type's value.
                sbMapp.AppendLine("select dsbanktransactionId, case min(Type) when 1 then min(FinPosId) else null end as FinposId, case max(Type) when 2 then max(MaxDate) else null end as Date from (");
                sbMapp.AppendLine("\t\t SELECT 1 as Type , fp.dsbanktransactionId,  Min(f.FinposId) as FinPosId , null as MaxDate");
                sbMapp.AppendLine("    FROM DSBankTransaction FP (NOLOCK)");
                sbMapp.AppendLine("\t join dstransactionmapping dsm (NOLOCK) on (fp.dsbanktransactionId = dsm.dsbanktransactionId)");
                // This uses til, as the eager subquery does, so both modes agree about postings
                // dated inside the period.
                sbMapp.AppendLine("\t join " + account.ExternalTableName + " f (NOLOCK) on (f.Finposid = dsm.DSExternTransactionId AND F.Bogforingsdato < " + til.ConvertToSqlString() + " )");
                sbMapp.AppendLine($"   WHERE FP.DSBankAccountId = {account.LinkedAccountId ?? 0}");
                sbMapp.AppendLine("\t\t AND FP.Date BETWEEN " + fra.ConvertToSqlString() + " and " + til.ConvertToSqlString());
                sbMapp.AppendLine("group by fp.dsbanktransactionId");
                sbMapp.AppendLine("union all");
                // Type 2 rows are produced only for transactions that have at least one mapped
                // posting dated strictly after til.
                sbMapp.AppendLine("\t SELECT 2 as Type , fp.dsbanktransactionId, null as FinPosId , Max(f.Bogforingsdato) as MaxDate");
                sbMapp.AppendLine("    FROM DSBankTransaction FP (NOLOCK)");
                sbMapp.AppendLine("\t join dstransactionmapping dsm (NOLOCK) on (fp.dsbanktransactionId = dsm.dsbanktransactionId)");
                sbMapp.AppendLine("\t join " + account.ExternalTableName + " f (NOLOCK) on (f.Finposid = dsm.DSExternTransactionId AND F.Bogforingsdato > " + til.ConvertToSqlString() + ")");
                sbMapp.AppendLine($"   WHERE FP.DSBankAccountId = {account.LinkedAccountId ?? 0}");
                sbMapp.AppendLine("\t\t AND FP.Date BETWEEN " + fra.ConvertToSqlString() + " and " + til.ConvertToSqlString());
                sbMapp.AppendLine("group by fp.dsbanktransactionId) tmp");
                // Collapses up to two rows per transaction into one. Example: a transaction with a
                // type 1 row (FinPosId 7) and a type 2 row gives FinposId 7 and that row's
                // MaxDate. A transaction with only a type 2 row gives a null FinposId, because
                // min(Type) is 2.
                sbMapp.AppendLine("group by dsbanktransactionId");

                // Each result row is matched to bankPosts by a linear Find, so the cost grows with
                // both list sizes.
                foreach(var banktrans in BririZaDatabase.GetData(valdafenDb.DbConnection, sbMapp.ToString(), MappingDataReader.Read, true))
                {
                    var finposts = bankPosts.Find(b => b.Id == banktrans.Id );
                    // A result row with no matching bank post is skipped. Both queries share the
                    // same account and date filter.
                    if(finposts == null)
                    {
                        continue;
                    }

                    // Overwrites the 0 that the first query produced. Transactions missing from
                    // the mapping result keep IsMapped false and a null BankTransDate.
                    finposts.IsMapped = banktrans.IsMapped;
                    finposts.BankTransDate = banktrans.BankTransDate;
                }
            }

            return bankPosts;
        }

        /// <summary>
        /// Returns bank transactions dated strictly before fra whose stored mapped, ignored and
        /// tilbagefoert flags are all 0 or null. Date is the latest mapped posting after til, using
        /// the same subquery as the eager path. Unlike RapportTransactions, no check for a posting
        /// before til is applied here.
        /// </summary>
        public static List<RapportTransaction> OldRapportTransactions(DateTime fra, DateTime til, ExternalAccount account, BririZaDatabase valdafenDb)
        {
            var sb = new StringBuilder();
            sb.AppendLine("");
            sb.AppendLine("\t\t SELECT fp.DSBankTransactionId,");
            sb.AppendLine("                 fp.DSBankAccountId,");
            sb.AppendLine("                 fp.Date as bogforingsdato,");
            sb.AppendLine("                 fp.CreationDate,");
            sb.AppendLine("                 fp.Currency,");
            sb.AppendLine("                 fp.Text,");
            sb.AppendLine("                 fp.UserMessage,");
            sb.AppendLine("                 fp.Amount,");
            sb.AppendLine("                 COALESCE(FP.ignore, 0) AS Ignore,");
            sb.AppendLine("                 COALESCE(FP.ismapped, 0) AS IsMapped,");
            sb.AppendLine("                 COALESCE(FP.IsTilbageFoert, 0) AS IsTilbageFoert,");
            sb.AppendLine("     (select max(FP1.bogforingsdato)  FROM   dstransactionmapping dsm1 (nolock) join  " + account.ExternalTableName + " FP1 (NOLOCK) on (fp1.finposid = dsm1.DSExternTransactionId)  WHERE  dsm1.DSBankTransactionId = fp.dsbanktransactionId and fp1.Bogforingsdato >  " + til.ConvertToSqlString() + ") AS Date");
            sb.AppendLine("          FROM DSBankTransaction FP (NOLOCK)");
            sb.AppendLine($"          WHERE FP.DSBankAccountId = {account.LinkedAccountId ?? 0}");
            sb.AppendLine("\t\t\t AND FP.Date < " + fra.ConvertToSqlString() + " ");
            sb.AppendLine("   and  COALESCE(FP.ismapped, 0) = 0");
            sb.AppendLine("  and  COALESCE(FP.ignore, 0) = 0");
            sb.AppendLine("  and  COALESCE(FP.IsTilbageFoert, 0) = 0");

            return BririZaDatabase.GetData(valdafenDb.DbConnection, sb.ToString(), BankReader.Read, true);
        }
    }
}
