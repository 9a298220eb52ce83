/*
 * Loads the account overview rows for reconciliation into this list. LoadData builds one SQL
 * statement from fixed text plus optional pieces added by the helper methods, in a fixed order:
 * extra Kodeid_ and Tag_ columns, the joins, filters on customer, permissions, closed status and
 * address, and finally an optional union of check accounts that have no bank account. ReadAccount
 * maps each result row, turns the liquidity code into text and collects the per-address-function
 * values. The Grupper text comes back empty and is filled in later by FinktoPlanArterWorker.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.DisplayClasses;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Kode;

namespace BankAfstemningUI.Components
{
    public class DisplayAccountoverviewList : List<DisplayAccountoverview>
    {
        /// <summary>
        /// Code list used to turn the numeric LikvidStatus into its display text; it is read once,
        /// when the list is created.
        /// </summary>
        private readonly List<Kode> _likvidstatus = BoligKoder.LikvidKoder;

        /// <summary>
        /// Replaces the contents of the list. fradato and tildato bound the period and are sent as
        /// parameters, while the calcParams flags and every id are written into the SQL text.
        /// </summary>
        public void LoadData(User user, List<int> adrfunks, DateTime fradato, DateTime tildato, bool showall,
            bool showClosed, bool reallyShowall, CalcMethodParams calcParams)
        {
            // The list is cleared before the query, so a failure leaves it empty or only partly
            // filled, never holding the old rows.
            Clear();
            using (SqlConnection con = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var sb = new StringBuilder();
                // The outer select computes each difference as ledger minus bank. Example: a
                // ledger closing balance of 1000 and a bank closing balance of 950 give
                // DifferenceUltimo 50. A bank balance of -300 with no credit line gives
                // DifferenceKreditRamme -300, because a null KreditRamme counts as 0.
                sb.AppendLine(
                    "select *, (BogholderiSaldoUltimo-BankSaldoUltimo) as DifferenceUltimo, (BogholderiSaldoPrimo-BankSaldoPrimo) as DifferencePrimo, (BankSaldoUltimo-coalesce(KreditRamme,0)) DifferenceKreditRamme ");
                sb.AppendLine("from (select ");
                sb.AppendLine(
                    "ba.DSBankAccountId, ba.CustomerId, ba.Id, ba.ProviderId, ba.Name, ba.BookedBalance, ba.AvailableBalance, ba.Currency, ba.Type, ba.BbanType, ba.Bban, ba.Iban, ba.BankCode, ba.AccountNumber, ");
                sb.AppendLine(
                    "ba.LinkedAccountId, ba.DSUserId, ba.SidstOpdateret, ba.SidstOpdateretResultat, ba.SidstOpdateretOk, ba.GodkendtAf, ba.Godkendt, ba.LevetidFra, ba.LevetidTil, ba.TilDato, ");
                sb.AppendLine(
                    "ba.AnsvarligId, ba.Kommentar, ba.Status, ba.LastBankSync, ba.KreditRamme, ba.SidstePostDato, ba.UseValuta, ba.IsCashPool, ba.SyncStatus, ba.DatoFml, ba.BenytTilGaengeligSaldo, ");
                sb.AppendLine("ba.ImportType, ba.PrimoSaldo, ba.PrimoSaldoDate, ba.ValiderDubletter");
                sb.AppendLine(
                    ",  U.UserInit, U2.UserInit as Ansvarlig, ck.FinSelskabNr, fs.FinSelskabNavn,  ck.Art, fk.KontoTekst,");
                // Ledger closing balance: the sum of Finpos postings for the company and Art up to
                // and including @dato, using foreign-currency amounts when the account uses
                // currency; if there are no postings, coalesce yields 0.
                sb.AppendLine("coalesce(");
                sb.AppendLine("(case ba.UseValuta");
                sb.AppendLine("when 1 then ");
                sb.AppendLine(
                    "(select sum(belobVal) from Finpos fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato <=@dato)");
                sb.AppendLine("else");
                sb.AppendLine(
                    "(select sum(belob) from Finpos fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato <=@dato)");
                sb.AppendLine("end)");
                sb.AppendLine(",0) as BogholderiSaldoUltimo, ");

                // The bank closing balance uses the same function as the opening balance, but with
                // the day after @dato, while the opening call passes @fradato itself; each of the
                // two flags becomes a literal 1 or 0 in the SQL.
                sb.AppendLine(
                    $" dbo.Dsfn_GetBankPrimo(ba.DSBankAccountId,  DAteAdd(Day,1,@dato), {(calcParams.BenytKontoSaldo ? 1 : 0)}, {(calcParams.KorrigerForReserved ? 1 : 0)}) as BankSaldoUltimo,");

                // The ledger opening balance sums postings strictly before @fradato, so a posting
                // dated on @fradato counts only toward the closing balance.
                sb.AppendLine(" coalesce(");
                sb.AppendLine("(case ba.UseValuta");
                sb.AppendLine("when 1 then ");
                sb.AppendLine(
                    "(select sum(belobVal)  from Finpos fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato < @fradato)");
                sb.AppendLine("else");
                sb.AppendLine(
                    "(select sum(belob )  from Finpos fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato < @fradato)");
                sb.AppendLine("end)");
                sb.AppendLine(",0) as BogholderiSaldoPrimo, ");

                sb.AppendLine(
                    $" dbo.Dsfn_GetBankPrimo(ba.DSBankAccountId,  @fradato, {(calcParams.BenytKontoSaldo ? 1 : 0)}, {(calcParams.KorrigerForReserved ? 1 : 0)}) as BankSaldoPrimo,");

                sb.AppendLine("fs.AdmStartDato, fs.AdmStopDato,");
                // Placeholder columns: this query always returns 0 for WeekAvg and MonthAvg and
                // null for LastReportDate.
                sb.AppendLine(" 0 as WeekAvg, 0 as MonthAvg,");
                sb.AppendLine("  Cast( null as DateTime)  as LastReportDate,");

                // Each added column line ends with a comma, so these calls must stay before the
                // FinSelskabsGruppe column that follows. ReallyShowAll emits the same columns in
                // the same order so that the union lines up by position.
                AddAdrFunk(adrfunks, sb);
                AddTags(calcParams, sb);
                sb.AppendLine(
                    "         (   select top 1 FinSelskabsGrpNavn from FinSelskabsGrp g (NOLOCK)");
                sb.AppendLine(
                    "         where g.FinSelskabsGrpNr = fs.FinSelskabsGrpNr ) as FinSelskabsGruppe, Ck.LikvidStatus, ");
                // The last column of the inner select, so it has no trailing comma; its empty text
                // is filled in later by the group worker.
                sb.AppendLine(" '' as grupper");

                sb.AppendLine("from dsBankAccount ba (NOLOCK)");
                // The inner joins drop any bank account without a linked check account, or whose
                // company or Art row is missing; the user joins are left joins, so a missing user
                // gives null initials.
                sb.AppendLine("  join CheckKonto ck (NOLOCK) on (ba.LinkedAccountId = ck.CheckKontoId)");
                sb.AppendLine("  join Finselskab fs (NOLOCK) on (fs.FinSelskabNr = ck.FinSelskabNr)");
                sb.AppendLine("  Left join DSUSer U (NOLOCK) ON (U.DSUSerId = ba.DSUSerId)");
                sb.AppendLine("  Left join DSUSer U2 (NOLOCK) ON (U2.DSUSerId = ba.AnsvarligId)");
                sb.AppendLine(
                    "  join Finktoplanarter fk (NOLOCK) on (fk.Finselskabnr= ck.FinSelskabNr and fk.Art = ck.Art)");
                // The always-true condition lets every optional filter below begin with "and".
                sb.AppendLine("  where 1 = 1  ");
                // The four filters can come in any order, since each adds its own "and" clause,
                // but all of them must come before the subquery is closed.
                AddCustomerId(user, sb);
                GetAllowed(user, showall, sb);
                GetClosed(showClosed, sb);
                GetbyAddress(user, sb);
                // Closes the inner query. The union that ReallyShowAll attaches after this point
                // is not covered by the customer, permission, closed or address filters above.
                sb.AppendLine(") tmp where 1=1 ");
                ReallyShowAll(adrfunks, reallyShowall, calcParams, sb);
                // The full statement is logged at debug level together with the date range before
                // it runs.
                var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), con);
                SystemData.Instance.LogHandler.LogDebug("GetExternalAccounts: " + cmd.CommandText + " Dato: " +
                                                        fradato
                                                            .ToShortDateString() + "-" + tildato.ToShortDateString());
                // Only the two date parameters are left on the command; every other value is
                // already in the SQL text.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@dato", tildato);
                cmd.Parameters.AddWithValue("@fradato", fradato);


                con.Open();
                try
                {
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var account = ReadAccount(adrfunks, reader);
                            Add(account);
                        }
                    }
                }
                finally
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Maps one result row. Columns read with Convert.ToInt32 must not be null; this holds in
        /// both branches, because the union rows supply 0 for the ids and for DSUserId. Text
        /// columns read with ToString turn a database null into an empty string.
        /// </summary>
        private DisplayAccountoverview ReadAccount(List<int> adrfunks, SqlDataReader reader)
        {
            var account = new DisplayAccountoverview
            {
                AccountId = Convert.ToInt32(reader["DSBankAccountId"]),
                CustomerId = Convert.ToInt32(reader["CustomerId"]),
                BankLoginOwnerId = Convert.ToInt32(reader["DSUserId"]),
                Id = reader["Id"].ToString(),
                ProviderId = reader["ProviderId"].ToString(),
                Name = reader["Name"].ToString(),
            };
            if (!Convert.IsDBNull(reader["BookedBalance"]))
                account.BookedBalance = Convert.ToDecimal(reader["BookedBalance"]);
            if (!Convert.IsDBNull(reader["AvailableBalance"]))
                account.AvailableBalance = Convert.ToDecimal(reader["AvailableBalance"]);

            account.Currency = reader["Currency"].ToString();
            account.Type = reader["Type"].ToString();
            // Comes from the '' as grupper column; the indexer still finds it under this spelling
            // because column lookup falls back to a case-insensitive match.
            account.Grupper = reader["Grupper"].ToString();
            account.BbanType = reader["BbanType"].ToString();
            account.Bban = reader["Bban"].ToString();
            account.Iban = reader["Iban"].ToString();
            account.BankCode = reader["BankCode"].ToString();
            account.AccountNumber = reader["AccountNumber"].ToString();
            account.WeekAvg = Convert.ToDecimal(reader["WeekAvg"]);
            account.MonthAvg = Convert.ToDecimal(reader["MonthAvg"]);
            account.LastSyncronized = reader.SafeGet<DateTime?>("SidstOpdateret");
            account.LastBankSync = reader.SafeGet<DateTime?>("LastBankSync");
            account.LastSyncronizedOk = reader.SafeGet<DateTime?>("SidstOpdateretOk");
            account.LastSyncronizedResult = reader.SafeGet<string>("SidstOpdateretResultat");
            account.BenytValuta = reader.SafeGet<bool>("UseValuta");
            account.IsCashPool = reader.SafeGet<bool>("IsCashPool");
            account.LikvidStatus = reader.SafeGet<int>("LikvidStatus");
            // Must run after LikvidStatus is set, because it reads that value.
            FixLikvidKontoStatus(account);

            account.Status = reader.SafeGet<int>("Status");
            account.FinSelskabNr = reader.SafeGet<int>("FinselskabNr");
            account.AfstemtTilDato = reader.SafeGet<DateTime?>("TilDato");
            account.GodkendtSidstDato = reader.SafeGet<DateTime?>("Godkendt");
            account.GodkendtAf = reader.SafeGet<string>("GodkendtAf");
            account.ArtNavn = reader.SafeGet<string>("KontoTekst");
            account.LastReportDate = reader.SafeGet<DateTime?>("LastReportDate");
            // If reading either flag throws, the exception is dropped; the flag that fails and any
            // flag after it keep their default values.
            try
            {
                account.BenytTilGaengeligSaldo = reader.SafeGet<bool>("BenytTilgaengeligSaldo");
                account.ValiderDubletter = reader.SafeGet<bool>("ValiderDubletter");
            }
            catch
            {
            }

            account.FinSelskabsNavn = reader.SafeGet<string>("FinselskabNavn");
            account.DatoFml = reader.SafeGet<string>("DatoFml");
            account.FinSelskabsGruppe = reader.SafeGet<string>("FinSelskabsGruppe");
            account.Art = reader.SafeGet<string>("Art");
            account.AdmStartDato = reader.SafeGet<DateTime?>("AdmStartDato");
            account.AdmStopDAto = reader.SafeGet<DateTime?>("AdmStopDato");
            if (!Convert.IsDBNull(reader["AnsvarligId"]))
                account.AnsvarligId = Convert.ToInt32(reader["AnsvarligId"]);
            if (!Convert.IsDBNull(reader["UserInit"]))
            {
                account.BankLoginOwnerInit = reader.SafeGet<string>("UserInit");
            }

            if (!Convert.IsDBNull(reader["Ansvarlig"]))
            {
                account.Ansvarlig = reader.SafeGet<string>("Ansvarlig");
            }

            // Rows from the union branch have null balances and null differences, so these
            // properties keep their defaults for those rows.
            if (!Convert.IsDBNull(reader["BankSaldoUltimo"]))
                account.BankBalanceUltimo = Convert.ToDecimal(reader["BankSaldoUltimo"]);
            if (!Convert.IsDBNull(reader["BogholderiSaldoUltimo"]))
                account.AccountBalanceUltimo = Convert.ToDecimal(reader["BogholderiSaldoUltimo"]);
            if (!Convert.IsDBNull(reader["DifferenceUltimo"]))
                account.DifferenceUltimo = Convert.ToDecimal(reader["DifferenceUltimo"]);

            if (!Convert.IsDBNull(reader["BankSaldoPrimo"]))
                account.BankBalancePrimo = Convert.ToDecimal(reader["BankSaldoPrimo"]);
            if (!Convert.IsDBNull(reader["BogholderiSaldoPrimo"]))
                account.AccountBalancePrimo = Convert.ToDecimal(reader["BogholderiSaldoPrimo"]);
            if (!Convert.IsDBNull(reader["DifferencePrimo"]))
                account.DifferencePrimo = Convert.ToDecimal(reader["DifferencePrimo"]);

            if (!Convert.IsDBNull(reader["DifferenceKreditRamme"]))
                account.DifferenceKreditRamme = Convert.ToDecimal(reader["DifferenceKreditRamme"]);

            if (!Convert.IsDBNull(reader["KreditRamme"]))
                account.KreditRamme = Convert.ToDecimal(reader["KreditRamme"]);

            // Null for union rows, so LinkedAccountId stays unset for them, and the group worker
            // then matches those rows against 0.
            var linkedaccount = reader["LinkedAccountId"];
            if (!Convert.IsDBNull(linkedaccount))
            {
                account.LinkedAccountId = Convert.ToInt32(linkedaccount);
            }

            FixAdrFunk(adrfunks, reader, account);

            return account;
        }

        /// <summary>
        /// Reads one Kodeid_{id} column per requested id. Example: ids 3 and 7 read Kodeid_3 and
        /// Kodeid_7. The query emits these columns as empty text in both the main select and the
        /// union.
        /// </summary>
        private static void FixAdrFunk(List<int> adrfunks, SqlDataReader reader, DisplayAccountoverview account)
        {
            if (adrfunks != null && adrfunks.Any())
            {
                foreach (var s in adrfunks)
                {
                    account.AddAdrFunkNameValue(s, reader.SafeGet<string>($"Kodeid_{s}"));
                }
            }
        }

        /// <summary>
        /// Zero or null means there is no status. A nonzero code that is not in the code list makes
        /// First throw, which ends LoadData with the list only partly filled.
        /// </summary>
        private void FixLikvidKontoStatus(DisplayAccountoverview account)
        {
            if (account.LikvidStatus.GetValueOrDefault() != 0)
                account.LikvidkontoStatus = _likvidstatus.First(k => k.KodeId == account.LikvidStatus).KodeTekst;
        }

        /// <summary>
        /// Appends rows for check accounts that no bank account links to, keeping only those with
        /// an open or empty liquidity status. Each column mirrors the main select by position, with
        /// nulls in place of bank data, so any column added or moved in one branch must be changed
        /// in the other too.
        /// </summary>
        private static void ReallyShowAll(List<int> adrfunks, bool reallyShowall, CalcMethodParams calcParams,
            StringBuilder sb)
        {
            if (reallyShowall)
            {
                sb.AppendLine("union all");
                sb.AppendLine(
                    "Select 0 as [DSBankAccountId], 0 as [CustomerId],  null as [Id],  null as [ProviderId],  ck.CheckKontoNavn as [Name],  null as [BookedBalance],  null as [AvailableBalance],  null as [Currency], ");
                sb.AppendLine(
                    " null as [Type],  null as [BbanType],  null as [Bban],  null as [Iban], ck.PIRegNr as BankCode, ck.PIKontoNr as AccountNumber,  null as[LinkedAccountId],  0 as[DSUserId],  null as[SidstOpdateret], ");
                sb.AppendLine(" null as[SidstOpdateretResultat],  null as[SidstOpdateretOk],");
                sb.AppendLine(
                    "  null as[GodkendtAf], null as [Godkendt],  null as[LevetidFra],  null as[LevetidTil],  null as[TilDato],  null as[AnsvarligId],  null as[Kommentar], null as [Status], ");
                sb.AppendLine(
                    "   null as[LastBankSync],  null as[KreditRamme], null as [SidstePostDato],  cast(0 as bit)  as [UseValuta], cast(0 as bit) as [IsCashPool], null as [SyncStatus] , null as [DatoFml], 0 as BenytTilgaengeligSaldo, 0 as importtype,  ");
                sb.AppendLine("   null AS PrimoSaldo, NULL AS PrimoSaldoDate,  1 as ValiderDubletter,");
                sb.AppendLine(
                    "   null as  UserInit, null as Ansvarlig, ck.FinSelskabNr, fs.FinSelskabNavn,  ck.Art, fk.KontoTekst,");
                // The balances are null here, unlike the coalesce to 0 in the main select.
                sb.AppendLine("null as BogholderiSaldoUltimo, ");
                sb.AppendLine("null as BankSaldoUltimo,");
                sb.AppendLine("null as BogholderiSaldoPrimo, ");
                sb.AppendLine(" null as BankSaldoPrimo,");
                sb.AppendLine("");
                sb.AppendLine("\t\t  fs.AdmStartDato, fs.AdmStopDato,");
                sb.AppendLine(" 0 as WeekAvg, 0 as MonthAvg,");
                sb.AppendLine("  Cast( null as DateTime)  as LastReportDate,");

                if (adrfunks != null && adrfunks.Any())
                {
                    foreach (var s in adrfunks)
                    {
                        sb.AppendLine($"'' as Kodeid_{s}, ");
                    }
                }

                if (calcParams.TagList != null && calcParams.TagList.Any())
                {
                    foreach (var t in calcParams.TagList)
                    {
                        sb.AppendLine($"'' as Tag_{t},");
                    }
                }

                sb.AppendLine(
                    "         (   select top 1 FinSelskabsGrpNavn from FinSelskabsGrp g (NOLOCK)");
                sb.AppendLine(
                    "         where g.FinSelskabsGrpNr = fs.FinSelskabsGrpNr ) as FinSelskabsGruppe, Ck.LikvidStatus, '' as grupper,");
                sb.AppendLine(
                    "\t\t  null as  DifferenceUltimo,  null as  DifferencePrimo,  null as  DifferenceKreditRamme ");
                sb.AppendLine("\t\t");
                sb.AppendLine(" from CheckKonto ck (NOLOCK)");
                sb.AppendLine(" join Finselskab fs (NOLOCK) on (fs.FinSelskabNr = ck.FinSelskabNr)");
                sb.AppendLine(
                    "  join Finktoplanarter fk (NOLOCK) on (fk.Finselskabnr= ck.FinSelskabNr and fk.Art = ck.Art)");
                sb.AppendLine(
                    "where not exists (select * from dsBankAccount dba (NOLOCK) where  dba.LinkedAccountId = ck.CheckKontoId)");
                sb.AppendLine("and ((Ck.LikvidStatus is null) or ( Ck.LikvidStatus IN (" + GetKodeStringLikvidOpen() +
                              ")))");
            }
        }

        /// <summary>
        /// Appends the user's address-function restriction, using the ba alias; nothing is added
        /// when there is no user.
        /// </summary>
        private static void GetbyAddress(User user, StringBuilder sb)
        {
            if (user != null) sb.AppendLine(user.GetAllowedAccountByFunktionSql("ba"));
        }

        /// <summary>
        /// The IN list of liquidity codes in the open group, shared by GetClosed and the union
        /// branch.
        /// </summary>
        private static string GetKodeStringLikvidOpen()
        {
            return BoligKoder.GetInSqlByKodeGruppe(BoligKoder.LikvidKoder, (int)LikvidkontoStatus.Åben);
        }

        /// <summary>
        /// Unless showClosed is set, rows must have a null or open liquidity status and a bank
        /// status other than Lukket; null statuses pass both checks.
        /// </summary>
        private static void GetClosed(bool showClosed, StringBuilder sb)
        {
            if (!showClosed)
            {
                sb.AppendLine("and ((Ck.LikvidStatus is null) or ( Ck.LikvidStatus IN (" + GetKodeStringLikvidOpen() +
                              ")))");
                sb.AppendLine($"and ((ba.Status is null) or ( ba.Status <> {(int) Status.Lukket}))");
            }
        }

        /// <summary>
        /// The permission filter applies only when showall is false and a user is given.
        /// </summary>
        private static void GetAllowed(User user, bool showall, StringBuilder sb)
        {
            if (!showall && user != null)
            {
                sb.AppendLine(user.GetAllowedAccountSql("ba"));
            }
        }

        /// <summary>
        /// The customer id goes into the SQL as an integer literal; with no user, accounts for
        /// every customer are returned.
        /// </summary>
        private static void AddCustomerId(User user, StringBuilder sb)
        {
            if (user != null)
            {
                sb.AppendLine($"and ba.CustomerId = {user.CustomerId}");
            }
        }

        /// <summary>
        /// Adds one empty Tag_ column per tag, each followed by a comma.
        /// </summary>
        private static void AddTags(CalcMethodParams calcParams, StringBuilder sb)
        {
            if (calcParams.TagList != null && calcParams.TagList.Any())
            {
                foreach (var t in calcParams.TagList)
                {
                    sb.AppendLine($"'' as Tag_{t},");
                }
            }
        }

        private static void AddAdrFunk(List<int> adrfunks, StringBuilder sb)
        {
            if (adrfunks != null && adrfunks.Any())
            {
                foreach (var s in adrfunks)
                {
                    sb.AppendLine($"'' as Kodeid_{s}, ");
                }
            }
        }
    }
}
