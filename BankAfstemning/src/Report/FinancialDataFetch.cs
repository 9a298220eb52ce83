/*
 * Builds and runs T-SQL text that loads the rows for a bank reconciliation report, reading each
 * result set through a row-mapping delegate passed to BririZaDatabase.GetData. The posting queries
 * read the external posting table named by the account and left-join its link table for the
 * ignore, mapped and reversed flags. They also attach a comma-separated list of linked bank
 * transaction ids, and FindRead then loads bank transactions by such ids. FetchTilbageFoerte
 * returns the ids of reversed postings that have no posting of the opposite amount to pair with.
 * Dates enter the text through SqlHelper.ConvertToSqlString, and the amount column switches to its
 * currency variant when the account uses currency.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;

namespace BankAfstemning.Report
{
	internal static class FinancialDataFetch
	{
		/// <summary>
		/// Loads the account's postings booked from fra to til, both ends included by BETWEEN. With
		/// loadall false the query is wrapped in an outer select that reports IsMapped as 0
		/// whenever no linked bank transaction is dated on or before til. A posting linked only to
		/// later bank lines therefore shows as open at the report date.
		/// </summary>
		public static List<RapportTransaction> RapportTransactions(DateTime fra, DateTime til, bool loadall, ExternalAccount account, BririZaDatabase valdafenDb)
		{
			var sb = new StringBuilder();

			if (!loadall)
			{
				sb.AppendLine("SELECT finposid,checkkontoid, bogforingsdato, bilagsnr, oprettetdato, valutaenhed, Tekst, UserMessage, Belob, Ignore, ");
				sb.AppendLine("case when IdList is null then 0 else IsMapped end IsMapped, IsTilbageFoert, Date, IdList from(");
			}

			sb.AppendLine("          SELECT fp.finposid,");
			sb.AppendLine("                 ck.checkkontoid,");
			sb.AppendLine("                 fp.bogforingsdato,");
			sb.AppendLine("                 fp.bilagsnr,");
			sb.AppendLine("                 fp.oprettetdato,");
			sb.AppendLine("                 fp.valutaenhed,");
			sb.AppendLine("                 fp.Tekst,");
            sb.AppendLine("                 det.UserMessage,");
            // With BenytValuta the column read is BelobVal, still aliased Belob, so the reader
            // sees one column name either way.
            sb.AppendLine("                fp.Belob" + (account.BenytValuta ? "Val" : "") + " as Belob,");
			sb.AppendLine("                 COALESCE(det.ignore, 0) AS Ignore,");
			sb.AppendLine("                 COALESCE(det.ismapped, 0) AS IsMapped,");
			sb.AppendLine("                 COALESCE(det.IsTilbageFoert, 0) AS IsTilbageFoert,");

			// Latest date among the linked bank transactions dated after til; NULL when no link
			// falls after til or there is no link.
			sb.AppendLine("                 (select max(Date)  FROM   dstransactionmapping dsm (nolock) join dsbanktransaction db(NOLOCK) on (db.dsbanktransactionId = dsm.dsbanktransactionId)  WHERE  dsm.dsexterntransactionid = fp.finposid and db.Date > " + SqlHelper.ConvertToSqlString(til) + " ) AS Date,");

			// FOR XML PATH('') concatenates ",id" for each mapping into one string, and Substring
			// from position 2 drops the leading comma: links 5 and 9 give ",5,9" and then "5,9".
			// With no mapping the result is NULL.
			sb.AppendLine("       Substring((SELECT ',' ");
			sb.AppendLine("                         + Cast(DSM.dsbanktransactionid AS VARCHAR(20)) ");
			sb.AppendLine("                  FROM   dstransactionmapping DSM (nolock) ");

			// Without loadall the id list is limited to bank transactions dated on or before til,
			// which needs the join to dsbanktransaction for its Date.
			if (!loadall)
			{
				sb.AppendLine("     join dsbanktransaction db(NOLOCK) on (db.dsbanktransactionId = dsm.dsbanktransactionId)");
			}
			sb.AppendLine("                  WHERE  dsm.dsexterntransactionid = fp.finposid ");

			if (!loadall)
			{
				sb.AppendLine("	 AND db.Date <= " + SqlHelper.ConvertToSqlString(til) + " ");
			}
			
			sb.AppendLine("                  FOR xml path('')), 2, 1000000) AS IdList ");
			sb.AppendLine("          FROM " + account.ExternalTableName + " FP (NOLOCK)");
			sb.AppendLine("               LEFT JOIN  " + account.ExternalLinkTableName + " det (NOLOCK) ON (det.finposid = fp.finposid)");
			sb.AppendLine("               JOIN CheckKonto CK (NOLOCK) ON (ck.FinSelskabNr = fp.FinSelskabNr");
			sb.AppendLine("                                             AND ck.Art = fp.Art)");
			// Matching CheckKonto rows by FinSelskabNr and Art is what ties the postings to the
			// chosen account id.
			sb.AppendLine($"          WHERE ck.CheckKontoId = {account.AccountId}");
			sb.AppendLine("	 AND bogforingsdato BETWEEN " + SqlHelper.ConvertToSqlString(fra) + " and " + SqlHelper.ConvertToSqlString(til));

			if (!loadall)
			{
				sb.AppendLine("    ) tmp ");
			}

			return  BririZaDatabase.GetData(valdafenDb.DbConnection, sb.ToString(), FinanceReader.Read, true);
		}

		/// <summary>
		/// Loads bank transactions by id through BankReader.Bankreader. An empty id list returns
		/// null without querying, so callers must pass a nonempty list or handle null. With
		/// loadall, BankTransDate is the latest booking date of any finpos row linked to the bank
		/// line; otherwise it is NULL.
		/// </summary>
		public static List<RapportTransaction> FindRead(List<int> id, bool loadall, BririZaDatabase valdafenDb)
		{
			if (!id.Any())
			{
				return null;
			}
			var sb = new StringBuilder();
			sb.AppendLine("");
			sb.AppendLine("		 SELECT fp.DSBankTransactionId,");
			sb.AppendLine("                 fp.DSBankAccountId,");
			sb.AppendLine("                 fp.Date,");
			sb.AppendLine("                 fp.CreationDate,");
			sb.AppendLine("                 fp.Currency,");
			sb.AppendLine("                 fp.Text,");
			sb.AppendLine("                 fp.UserMessage,");
			sb.AppendLine("                 fp.Amount,");
			sb.AppendLine("                 COALESCE(FP.ignore, 0) AS Ignore,");
			sb.AppendLine("                 COALESCE(FP.ismapped, 0) AS IsMapped,");
			sb.AppendLine("                 COALESCE(FP.IsTilbageFoert, 0) AS IsTilbageFoert,");

			if (loadall)
			{
				sb.AppendLine("                 (select max(FP1.bogforingsdato)  FROM   dstransactionmapping dsm1 (nolock) join  finpos FP1 (NOLOCK) on (fp1.finposid = dsm1.DSExternTransactionId)  WHERE  dsm1.DSBankTransactionId = fp.dsbanktransactionId) AS BankTransDate" );
			}
			else
			{
				sb.AppendLine("   null as BankTransDate");
			}

			sb.AppendLine("          FROM DSBankTransaction FP (NOLOCK)");
			// The ids are joined into a literal IN list, so [3, 8] gives "in (3,8)".
			sb.AppendLine("          WHERE FP.DSBankTransactionId in  (" + string.Join(",", id) + ")");

			return BririZaDatabase.GetData(valdafenDb.DbConnection, sb.ToString(), BankReader.Bankreader, true);
		}

		/// <summary>
		/// Returns the ids of postings flagged as reversed, for the account's FinSelskabNr and Art
		/// and booked before the day after til, that have no counter-posting of the opposite
		/// amount.
		/// </summary>
		public static List<int> FetchTilbageFoerte( BririZaDatabase valdafenDb, ExternalAccount account, DateTime til)
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine("with BelobListe as (");
			// Row_Number restarts for each signed amount and is ordered by Finposid, so the n-th
			// +100 can pair only with the n-th -100.
			sb.AppendLine("select f.Finposid, f.Belob" + (account.BenytValuta? "Val": "") +" as belob, Row_Number() over (partition by f.Belob" + (account.BenytValuta? "Val": "") + " order by f.Finposid) as rn from DSExternalTransaction d (NOLOCK)");
			sb.AppendLine("   join finpos f (NOLOCK) on (f.FinPosId = d.Finposid)");
			sb.AppendLine("where d.IsTilbageFoert = 1");
			sb.AppendLine($"and f.finselskabnr = {account.FinSelskabNr}");
			sb.AppendLine("and f.Art = " + SqlHelper.ConvertToSqlString(account.Art));
			sb.AppendLine("and BogforingsDato <  DateAdd(Day,1," + SqlHelper.ConvertToSqlString(til) + ") ");
			sb.AppendLine("),");
			// Example: +100 rows with ids 1 and 4 and one -100 row with id 7 give the pair (1, 7),
			// and id 4 stays unpaired and is returned. Zero amounts fall in neither half and are
			// never paired.
			sb.AppendLine("Parrede as (");
			sb.AppendLine("  select p.Finposid id_pos, n.Finposid as id_neg");
			sb.AppendLine("  from (select * from BelobListe where belob > 0) p");
			sb.AppendLine("  join (select * from BelobListe where belob < 0) n on (p.belob  = -n.Belob and p.rn = n.rn)");
			sb.AppendLine("),");
			sb.AppendLine("Alle as (");
			sb.AppendLine("  select a.Finposid, a.Belob,");
			sb.AppendLine("    case when p.id_pos is not null or p.id_neg  is not null then 1");
			sb.AppendLine("	else 0 ");
			sb.AppendLine("	end as Erparret");
			sb.AppendLine("	from BelobListe a");
			sb.AppendLine("	left join Parrede p on (a.Finposid = p.id_pos or a.Finposid = p.id_neg)");
			sb.AppendLine(")");
			sb.AppendLine("select* from Alle");
			sb.AppendLine("where erparret = 0");

			return BririZaDatabase.GetData(valdafenDb.DbConnection, sb.ToString(), BankReader.FinposIdReader, true);
		}

		/// <summary>
		/// Loads postings booked before fra, and on or after baseDate when one is given, that are
		/// not mapped, ignored or reversed, so open items from before the period are carried into
		/// the report. Their IdList names only bank transactions dated before fra, and Date is
		/// NULL.
		/// </summary>
		public static List<RapportTransaction> OldRapportTransactions(DateTime fra, DateTime? baseDate, ExternalAccount account, BririZaDatabase valdafenDb)
		{
			var sb = new StringBuilder();

			sb.AppendLine("          SELECT fp.finposid,");
			sb.AppendLine("                 ck.checkkontoid,");
			sb.AppendLine("                 fp.bogforingsdato,");
			sb.AppendLine("                 fp.bilagsnr,");
			sb.AppendLine("                 fp.oprettetdato,");
			sb.AppendLine("                 fp.valutaenhed,");
			sb.AppendLine("                 fp.Tekst,");
            sb.AppendLine("                 det.UserMessage,");
			sb.AppendLine("                fp.Belob" + (account.BenytValuta ? "Val" : "") + " as Belob,");
			sb.AppendLine("                 COALESCE(det.ignore, 0) AS Ignore,");
			sb.AppendLine("                 COALESCE(det.ismapped, 0) AS IsMapped,");
			sb.AppendLine("                 COALESCE(det.IsTilbageFoert, 0) AS IsTilbageFoert,");

			sb.AppendLine("             null AS Date,");

			sb.AppendLine("       Substring((SELECT ',' ");
			sb.AppendLine("                         + Cast(DSM.dsbanktransactionid AS VARCHAR(20)) ");
			sb.AppendLine("                  FROM   dstransactionmapping DSM (nolock) ");
			sb.AppendLine("     join dsbanktransaction db(NOLOCK) on (db.dsbanktransactionId = dsm.dsbanktransactionId)");

			sb.AppendLine("                  WHERE  dsm.dsexterntransactionid = fp.finposid ");

			sb.AppendLine("	 AND db.Date < " + SqlHelper.ConvertToSqlString(fra) + " ");

			sb.AppendLine("                  FOR xml path('')), 2, 1000000) AS IdList ");
			sb.AppendLine("          FROM " + account.ExternalTableName + " FP (NOLOCK)");
			sb.AppendLine("               LEFT JOIN  " + account.ExternalLinkTableName + " det (NOLOCK) ON (det.finposid = fp.finposid)");
			sb.AppendLine("               JOIN CheckKonto CK (NOLOCK) ON (ck.FinSelskabNr = fp.FinSelskabNr");
			sb.AppendLine("                                             AND ck.Art = fp.Art)");
			sb.AppendLine($"          WHERE ck.CheckKontoId = {account.AccountId}");
			sb.AppendLine("	 AND bogforingsdato < " + SqlHelper.ConvertToSqlString(fra));

			if (baseDate.HasValue)
			{
				sb.AppendLine("	 AND bogforingsdato >= " + SqlHelper.ConvertToSqlString((baseDate)));
			}

			sb.AppendLine("   and  COALESCE(det.ismapped, 0) = 0");
			sb.AppendLine("  and  COALESCE(det.ignore, 0) = 0");
			sb.AppendLine("  and  COALESCE(det.IsTilbageFoert, 0) = 0");

			return BririZaDatabase.GetData(valdafenDb.DbConnection, sb.ToString(), FinanceReader.Read, true);
		}
	}
}
