/*
 * Builds one SQL query that lists bank accounts linked to ledger check accounts, with book and
 * bank balances at the start and end of a date range, and loads each row into a
 * DisplayAccountoverview held by this list. LoadData assembles the query text in steps: an inner
 * select with balance subqueries, optional placeholder columns per address function and per tag,
 * filters chosen by the user and the flags, and an optional union of check accounts that have no
 * bank account. The two dates are bound as parameters. ReadAccount maps each row, skips database
 * nulls, and looks up the liquidity status text in a code list held in a field. Generated columns
 * must be appended in the same order in both halves of the union, because union all matches
 * columns by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Kode;
using System.Text;
using BankAfstemning;
using BankAfstemning.Models;

namespace BankAfstemningUI.DisplayClasses
{
    /// <summary>
    /// A list of overview rows whose contents are replaced on each LoadData call.
    /// </summary>
    public class DisplayAccountoverviewList : List<DisplayAccountoverview>
    {
        /// <summary>
        /// Liquidity status codes, searched by KodeId to turn a row's numeric LikvidStatus into
        /// display text.
        /// </summary>
        private readonly List<Kode> _likvidStatus = BoligKoder.LikvidKoder;


        /// <summary>
        /// Runs the overview query for the period fradato to tildato and fills the list. showAll
        /// skips the user's account-permission filter, showClosed keeps closed accounts, and
        /// reallyShowAll adds check accounts that have no bank account. calcParams supplies the two
        /// 0/1 flags passed to the bank balance function and the tag list that adds columns.
        /// </summary>
        public void LoadData(User user, List<int> addressFunctions, DateTime fradato, DateTime tildato, bool showAll, bool showClosed, bool reallyShowAll, CalcMethodParams calcParams)
        {
            // Clearing first means a repeated load replaces the rows instead of appending to them.
            Clear();
            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var sb = new StringBuilder();
               sb.AppendLine("select *, (BogholderiSaldoUltimo-BankSaldoUltimo) as DifferenceUltimo, (BogholderiSaldoPrimo-BankSaldoPrimo) as DifferencePrimo, (BankSaldoUltimo-coalesce(KreditRamme,0)) DifferenceKreditRamme ");
                sb.AppendLine("from (select ");
                sb.AppendLine("ba.DSBankAccountId, ba.CustomerId, ba.Id, ba.ProviderId, ba.ProviderName,ba.Name, ba.BookedBalance, ba.AvailableBalance, ba.Currency, ba.Type, ba.BbanType, ba.Bban, ba.Iban, ba.BankCode, ba.AccountNumber, ");
                sb.AppendLine("ba.LinkedAccountId, ba.DSUserId, ba.SidstOpdateret, ba.SidstOpdateretResultat, ba.SidstOpdateretOk, ba.GodkendtAf, ba.Godkendt, ba.LevetidFra, ba.LevetidTil, ba.TilDato, ");
                sb.AppendLine("ba.AnsvarligId, ba.Kommentar, ba.Status, ba.LastBankSync, ba.KreditRamme, ba.SidstePostDato, ba.UseValuta, ba.IsCashPool, ba.SyncStatus, ba.DatoFml, ba.BenytTilGaengeligSaldo, ");
                sb.AppendLine("ba.ImportType, ba.PrimoSaldo, ba.PrimoSaldoDate, ba.ValiderDubletter");
                sb.AppendLine(",  U.UserInit, U2.UserInit as Ansvarlig, ck.FinSelskabNr, fs.FinSelskabNavn,  ck.Art, fk.KontoTekst,");
                // Closing book balance sums belobVal when the account uses currency and belob
                // otherwise. It reads FinPos when ReconciliationType is 1 and
                // DSFinancialTransaction otherwise, over postings dated on or before @dato
                // (tildato). With no postings the sum is null and coalesce turns it into 0.
                sb.AppendLine("        coalesce(");
                sb.AppendLine("        (case ba.UseValuta");
                sb.AppendLine("        when 1 then ");
                sb.AppendLine("\t\tcase ba.ReconciliationType ");
                sb.AppendLine("             when 1 then (select sum(belobVal) from FinPos fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato <=@dato)");
                sb.AppendLine("\t\t\t else");
                sb.AppendLine("\t\t\t  (select sum(belobVal) from DSFinancialTransaction fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato <=@dato)");
                sb.AppendLine("\t\t\tend");
                sb.AppendLine("        else");
                sb.AppendLine("\t\tcase ba.ReconciliationType ");
                sb.AppendLine("             when 1 then   (select sum(belob) from FinPos fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato <=@dato)");
                sb.AppendLine("\t\t\t else");
                sb.AppendLine("\t\t\t   (select sum(belob) from DSFinancialTransaction fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato <=@dato)");
                sb.AppendLine("\t\t\tend");
                sb.AppendLine("          ");
                sb.AppendLine("        end)");
                sb.AppendLine("        ,0) as BogholderiSaldoUltimo, ");
                // The bank function is given the day after @dato, so the closing bank balance for
                // tildato is the opening of the next day; tildato 31 March asks for 1 April. The
                // two calcParams flags are written into the text as a literal 1 or 0.
                sb.AppendLine($" dbo.Dsfn_GetBankPrimo(ba.DSBankAccountId,  DAteAdd(Day,1,@dato), {(calcParams.BenytKontoSaldo ? 1:0)}, {(calcParams.KorrigerForReserved ? 1:0)}) as BankSaldoUltimo,");
                // Opening book balance uses the same source choice but counts only postings dated
                // strictly before @fradato, so a posting dated on fradato falls inside the period.
                sb.AppendLine("         coalesce(");
                sb.AppendLine("        (case ba.UseValuta");
                sb.AppendLine("        when 1 then ");
                sb.AppendLine("\t\t   case ba.ReconciliationType ");
                sb.AppendLine("\t\t       when 1 then  (select sum(belobVal)  from FinPos fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato < @fradato)");
                sb.AppendLine("\t\t   else");
                sb.AppendLine("\t\t      (select sum(belobVal)  from DSFinancialTransaction fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato < @fradato)");
                sb.AppendLine("\t\t   end");
                sb.AppendLine("        else");
                sb.AppendLine("\t\t case ba.ReconciliationType ");
                sb.AppendLine("            when 1 then   (select sum(belob )  from FinPos fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato < @fradato)");
                sb.AppendLine("\t\t    else");
                sb.AppendLine("\t\t\t  (select sum(belob )  from DSFinancialTransaction fp (NOLOCK) where fp.Finselskabnr= ck.FinSelskabNr and fp.Art = ck.Art and Bogforingsdato < @fradato)");
                sb.AppendLine("\t\t end");
                sb.AppendLine("        end)");
                sb.AppendLine("        ,0) as BogholderiSaldoPrimo, ");
                // Opening bank balance is asked for @fradato itself, with the same two flags.
                sb.AppendLine($" dbo.Dsfn_GetBankPrimo(ba.DSBankAccountId,  @fradato, {(calcParams.BenytKontoSaldo ? 1:0)}, {(calcParams.KorrigerForReserved ? 1:0)}) as BankSaldoPrimo,");
                sb.AppendLine("fs.AdmStartDato, fs.AdmStopDato,");
                // WeekAvg, MonthAvg and LastReportDate are constants here, so every row carries 0,
                // 0 and null for them.
                sb.AppendLine(" 0 as WeekAvg, 0 as MonthAvg,");
                sb.AppendLine("  Cast( null as DateTime)  as LastReportDate, ba.AfstemtAf, ");
                // The address-function and tag columns go between AfstemtAf and FinSelskabsGruppe,
                // and ReallyShowAll puts its matching columns at the same place. Each generated
                // line ends in a comma because more columns follow.
                AddAdrFunk(addressFunctions, sb);
                AddTags(calcParams, sb);
                sb.AppendLine("         (   select top 1 FinSelskabsGrpNavn from FinSelskabsGrp g (NOLOCK)");
                sb.AppendLine("         where g.FinSelskabsGrpNr = fs.FinSelskabsGrpNr ) as FinSelskabsGruppe, Ck.LikvidStatus, ");
                sb.AppendLine(" '' as grupper");
                // Inner joins drop bank accounts whose check account, company or chart-of-accounts
                // entry has no match. The two user joins are left joins, so a missing login owner
                // or responsible user only yields null initials.
                sb.AppendLine("from dsBankAccount ba (NOLOCK)");
                sb.AppendLine("  join CheckKonto ck (NOLOCK) on (ba.LinkedAccountId = ck.CheckKontoId)");
                sb.AppendLine("  join Finselskab fs (NOLOCK) on (fs.FinSelskabNr = ck.FinSelskabNr)");
                sb.AppendLine("  Left join DSUSer U (NOLOCK) ON (U.DSUSerId = ba.DSUSerId)");
                sb.AppendLine("  Left join DSUSer U2 (NOLOCK) ON (U2.DSUSerId = ba.AnsvarligId)");
                sb.AppendLine("  join Finktoplanarter fk (NOLOCK) on (fk.Finselskabnr= ck.FinSelskabNr and fk.Art = ck.Art)");
                // The always-true condition lets each filter helper below append its condition
                // lines, whether or not an earlier helper added anything.
                sb.AppendLine("  where 1 = 1  ");
                AddCustomerId(user, sb);
                GetAllowed(user, showAll, sb);
                GetClosed(showClosed, sb);
                GetByAddress(user, sb);
                // The inner query is closed and aliased as tmp so the outer select can refer to
                // its computed balance columns.
                sb.AppendLine(") tmp where 1=1 ");

                // The optional union comes after the outer where clause, so its rows are added to
                // the whole outer result.
                ReallyShowAll(addressFunctions, reallyShowAll, calcParams, sb);
                var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), conn);
                SystemData.Instance.LogHandler.LogDebug("GetExternalAccounts: " + cmd.CommandText + " Dato: " + fradato.ToShortDateString() + "-" + tildato.ToShortDateString());
                // Parameters are cleared on the command returned by BaSqlCommand before the dates
                // are bound, so only @dato (tildato) and @fradato are sent.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@dato", tildato);
                cmd.Parameters.AddWithValue("@fradato", fradato);
                conn.Open();
                try
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Rows are added in the order the server returns them; the query
                            // requests no ordering.
                            var account = ReadAccount(addressFunctions, reader);
                            Add(account);
                        }
                    }
                }
                finally
                {
                    // The connection is closed even when reading fails. The exception still
                    // reaches the caller, and any rows added before it stay in the list.
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Maps one reader row to a DisplayAccountoverview. The first three integer columns are
        /// converted without a null check; union rows supply 0 for them. Name lookups on
        /// SqlDataReader fall back to a case-insensitive match, which is how keys such as
        /// FinselskabNr and Grupper find the columns FinSelskabNr and grupper.
        /// </summary>
        private DisplayAccountoverview ReadAccount(List<int> addressFunctions, SqlDataReader reader)
        {
            var account = new DisplayAccountoverview
                              {
                                  AccountId = Convert.ToInt32(reader["DSBankAccountId"])
                                  , CustomerId = Convert.ToInt32(reader["CustomerId"])
                                  , BankLoginOwnerId = Convert.ToInt32(reader["DSUserId"])
                                  , Id = reader["Id"].ToString()
                                  , ProviderId = reader["ProviderId"].ToString()
                                  , ProviderName = reader["ProviderName"].ToString()
                                  , Name = reader["Name"].ToString()
                              };
            // Provider balances may be null, and then the property is left unassigned.
            if (!Convert.IsDBNull(reader["BookedBalance"]))
            {
                account.BookedBalance = Convert.ToDecimal(reader["BookedBalance"]);
            }

            if (!Convert.IsDBNull(reader["AvailableBalance"]))
            {
                account.AvailableBalance = Convert.ToDecimal(reader["AvailableBalance"]);
            }

            account.Currency = reader["Currency"].ToString();
            account.Type = reader["Type"].ToString();
            account.Grupper = reader["Grupper"].ToString();
            account.BbanType = reader["BbanType"].ToString();
            account.Bban = reader["Bban"].ToString();
            account.Iban = reader["Iban"].ToString();
            account.BankCode = reader["BankCode"].ToString();
            account.AccountNumber = reader["AccountNumber"].ToString();

            // These come from the constant 0 columns in the query.
            account.WeekAvg = Convert.ToDecimal(reader["WeekAvg"]);
            account.MonthAvg = Convert.ToDecimal(reader["MonthAvg"]);


            account.LastSyncronized = reader.SafeGet<DateTime?>("SidstOpdateret");
            account.LastBankSync = reader.SafeGet<DateTime?>("LastBankSync");
            account.LastSyncronizedOk = reader.SafeGet<DateTime?>("SidstOpdateretOk");
            account.LastSyncronizedResult = reader.SafeGet<string>("SidstOpdateretResultat");
            account.BenytValuta = reader.SafeGet<bool>("UseValuta");
            account.IsCashPool = reader.SafeGet<bool>("IsCashPool");
            // LikvidStatus must be set before FixLikvidKontoStatus runs, because the lookup reads
            // it from the account.
            account.LikvidStatus = reader.SafeGet<int>("LikvidStatus");
            FixLikvidKontoStatus(account);
            account.Status = reader.SafeGet<int>("Status");
            account.FinSelskabNr = reader.SafeGet<int>("FinselskabNr");
            account.AfstemtTilDato = reader.SafeGet<DateTime?>("TilDato");
            account.AfstemtAf = reader.SafeGet<string>("AfstemtAf");
            account.GodkendtSidstDato = reader.SafeGet<DateTime?>("Godkendt");
            account.GodkendtAf = reader.SafeGet<string>("GodkendtAf");
            account.ArtNavn = reader.SafeGet<string>("KontoTekst");
            account.LastReportDate = reader.SafeGet<DateTime?>("LastReportDate");
            // Any exception from these two reads is swallowed and the affected properties stay
            // unassigned. If the first read fails, the second is not attempted.
            try
            {
                account.BenytTilGaengeligSaldo = reader.SafeGet<bool>("BenytTilgaengeligSaldo");
                account.ValiderDubletter = reader.SafeGet<bool>("ValiderDubletter");
            }
            catch { }

            account.FinSelskabsNavn = reader.SafeGet<string>("FinselskabNavn");
            account.DatoFml = reader.SafeGet<string>("DatoFml");
            account.FinSelskabsGruppe = reader.SafeGet<string>("FinSelskabsGruppe");
            account.Art = reader.SafeGet<string>("Art");
            account.AdmStartDato = reader.SafeGet<DateTime?>("AdmStartDato");
            account.AdmStopDAto = reader.SafeGet<DateTime?>("AdmStopDato");
            // AnsvarligId, UserInit and Ansvarlig are null when the left joins found no user, and
            // in every union row.
            if (!Convert.IsDBNull(reader["AnsvarligId"]))
            {
                account.AnsvarligId = Convert.ToInt32(reader["AnsvarligId"]);
            }
            if (!Convert.IsDBNull(reader["UserInit"]))
            {
                account.BankLoginOwnerInit = reader.SafeGet<string>("UserInit");
            }
            if (!Convert.IsDBNull(reader["Ansvarlig"]))
            {
                account.Ansvarlig = reader.SafeGet<string>("Ansvarlig");
            }

            // Balance and difference columns are null in every union row, so a check account
            // without a bank account keeps these properties unassigned.
            if (!Convert.IsDBNull(reader["BankSaldoUltimo"]))
            {
                account.BankBalanceUltimo = Convert.ToDecimal(reader["BankSaldoUltimo"]);
            }
            if (!Convert.IsDBNull(reader["BogholderiSaldoUltimo"]))
            {
                account.AccountBalanceUltimo = Convert.ToDecimal(reader["BogholderiSaldoUltimo"]);
            }
            if (!Convert.IsDBNull(reader["DifferenceUltimo"]))
            {
                account.DifferenceUltimo = Convert.ToDecimal(reader["DifferenceUltimo"]);
            }
            if (!Convert.IsDBNull(reader["BankSaldoPrimo"]))
            {
                account.BankBalancePrimo = Convert.ToDecimal(reader["BankSaldoPrimo"]);
            }
            if (!Convert.IsDBNull(reader["BogholderiSaldoPrimo"]))
            {
                account.AccountBalancePrimo = Convert.ToDecimal(reader["BogholderiSaldoPrimo"]);
            }
            if (!Convert.IsDBNull(reader["DifferencePrimo"]))
            {
                account.DifferencePrimo = Convert.ToDecimal(reader["DifferencePrimo"]);
            }
            if (!Convert.IsDBNull(reader["DifferenceKreditRamme"]))
            {
                account.DifferenceKreditRamme = Convert.ToDecimal(reader["DifferenceKreditRamme"]);
            }
            if (!Convert.IsDBNull(reader["KreditRamme"]))
            {
                account.KreditRamme = Convert.ToDecimal(reader["KreditRamme"]);
            }
            // LinkedAccountId is null in union rows, so only real bank accounts get the id of
            // their check account.
            var la = reader["LinkedAccountId"];
            if (!Convert.IsDBNull(la))
            {
                account.LinkedAccountId = Convert.ToInt32(la);
            }


            // Address-function values are read last, by the same generated column names the query
            // added.
            FixAdrFunk(addressFunctions, reader, account);
            return account;
        }


        /// <summary>
        /// Reads one Kodeid_&lt;id&gt; column for each requested address function and passes the id
        /// and text to the account. With a null or empty list nothing is read, which matches the
        /// query, since it then adds no such columns.
        /// </summary>
        private static void FixAdrFunk(List<int> addressFunctions, SqlDataReader reader, DisplayAccountoverview account)
        {
            if (addressFunctions == null || !addressFunctions.Any())
            {
                return;
            }
            foreach (var adr in addressFunctions)
            {
                account.AddAdrFunkNameValue(adr, reader.SafeGet<string>($"Kodeid_{adr}"));
            }
        }

        /// <summary>
        /// Translates a nonzero LikvidStatus into its code text, and 0 or null leaves
        /// LikvidkontoStatus unassigned. First throws InvalidOperationException when the id is not
        /// in the code list, which ends the whole load.
        /// </summary>
        private void FixLikvidKontoStatus(DisplayAccountoverview account)
        {
            if (account.LikvidStatus.GetValueOrDefault() != 0)
            {
                account.LikvidkontoStatus = _likvidStatus.First(k => k.KodeId == account.LikvidStatus).KodeTekst;
            }
        }



        /// <summary>
        /// Appends a union all branch with check accounts that no bank account links to, shown as
        /// rows with DSBankAccountId 0. Its columns follow the first branch's inner select and then
        /// the three difference columns, because union all pairs columns by position. A column
        /// added to one branch needs the same column at the same place in the other.
        /// </summary>
        private static void ReallyShowAll(List<int> addressFunctions, bool reallyShowAll, CalcMethodParams calcParams, StringBuilder sb)
        {
            if (!reallyShowAll)
            {
                return;
            }

            sb.AppendLine("union all");

            // The name, bank code and account number come from the check account, and the bank
            // identity and balance fields are zero or null.
            sb.AppendLine("Select 0 as [DSBankAccountId], 0 as [CustomerId],  null as [Id],  null as [ProviderId], null as [ProviderName],   ck.CheckKontoNavn as [Name],  null as [BookedBalance],  null as [AvailableBalance],  null as [Currency], ");
            sb.AppendLine(" null as [Type],  null as [BbanType],  null as [Bban],  null as [Iban], ck.PIRegNr as BankCode, ck.PIKontoNr as AccountNumber,  null as[LinkedAccountId],  0 as[DSUserId],  null as[SidstOpdateret], ");
            sb.AppendLine(" null as[SidstOpdateretResultat],  null as[SidstOpdateretOk],");
            sb.AppendLine("  null as[GodkendtAf], null as [Godkendt],  null as[LevetidFra],  null as[LevetidTil],  null as[TilDato],  null as[AnsvarligId],  null as[Kommentar], null as [Status], ");
            sb.AppendLine("   null as[LastBankSync],  null as[KreditRamme], null as [SidstePostDato],  cast(0 as bit)  as [UseValuta], cast(0 as bit) as [IsCashPool], null as [SyncStatus] , null as [DatoFml], 0 as BenytTilgaengeligSaldo, 0 as importtype,  ");
            sb.AppendLine("   null AS PrimoSaldo, NULL AS PrimoSaldoDate,  1 as ValiderDubletter,");

            sb.AppendLine("   null as  UserInit, null as Ansvarlig, ck.FinSelskabNr, fs.FinSelskabNavn,  ck.Art, fk.KontoTekst,");
            sb.AppendLine("null as BogholderiSaldoUltimo, ");
            sb.AppendLine("null as BankSaldoUltimo,");
            sb.AppendLine("null as BogholderiSaldoPrimo, ");
            sb.AppendLine(" null as BankSaldoPrimo,");
            sb.AppendLine("");
            sb.AppendLine("\t\t  fs.AdmStartDato, fs.AdmStopDato,");
            sb.AppendLine(" 0 as WeekAvg, 0 as MonthAvg,");
            sb.AppendLine("  Cast( null as DateTime)  as LastReportDate, null as AfstemtAf, ");

            // These are the same placeholder columns as AddAdrFunk and AddTags, emitted in the
            // same list order so positions line up.
            if (addressFunctions != null && addressFunctions.Any())
            {
                foreach (var adr in addressFunctions)
                {
                    sb.AppendLine($"'' as Kodeid_{adr}, ");
                }
            }

            if (calcParams.TagList != null && calcParams.TagList.Any())
            {
                foreach (var tag in calcParams.TagList)
                {
                    sb.AppendLine($"'' as Tag_{tag},");
                }
            }
            sb.AppendLine("         (   select top 1 FinSelskabsGrpNavn from FinSelskabsGrp g (NOLOCK)");
            sb.AppendLine("         where g.FinSelskabsGrpNr = fs.FinSelskabsGrpNr ) as FinSelskabsGruppe, Ck.LikvidStatus, '' as grupper,");

            // The differences come last here because the first branch's outer select appends them
            // after all inner columns.
            sb.AppendLine("\t\t  null as  DifferenceUltimo,  null as  DifferencePrimo,  null as  DifferenceKreditRamme ");
            sb.AppendLine("\t\t");

            sb.AppendLine(" from CheckKonto ck (NOLOCK)");
            sb.AppendLine(" join Finselskab fs (NOLOCK) on (fs.FinSelskabNr = ck.FinSelskabNr)");
            sb.AppendLine("  join Finktoplanarter fk (NOLOCK) on (fk.Finselskabnr= ck.FinSelskabNr and fk.Art = ck.Art)");

            // Only check accounts with no linked bank account and a null or open liquidity status
            // are included.
            sb.AppendLine("where not exists (select * from dsBankAccount dba (NOLOCK) where  dba.LinkedAccountId = ck.CheckKontoId)");
            sb.AppendLine($"and ((Ck.LikvidStatus is null) or ( Ck.LikvidStatus IN ({GetKodeStringLikvidOpen()})))");

        }

        /// <summary>
        /// When a user is given, adds that user's account restriction by address function on alias
        /// ba.
        /// </summary>
        private static void GetByAddress(User user, StringBuilder sb)
        {
            if (user != null)
            {
                sb.AppendLine(user.GetAllowedAccountByFunktionSql("ba"));
            }
        }

        /// <summary>
        /// Returns the liquidity codes of code group 1, formatted for the IN clauses that keep open
        /// accounts.
        /// </summary>
        private static string GetKodeStringLikvidOpen()
        {
            return BoligKoder.GetInSqlByKodeGruppe(BoligKoder.LikvidKoder, 1);
        }

        /// <summary>
        /// Unless closed accounts are requested, keeps rows whose liquidity status is null or open
        /// and whose bank account status is null or not LukketGodkendt.
        /// </summary>
        private static void GetClosed(bool showClosed, StringBuilder sb)
        {
            if (showClosed)
            {
                return;
            }

            sb.AppendLine($"and ((Ck.LikvidStatus is null) or ( Ck.LikvidStatus IN ({GetKodeStringLikvidOpen()})))");
            sb.AppendLine($"and ((ba.Status is null) or ( ba.Status <> {(int)Godkendelsesstatus.LukketGodkendt}))");
        }

        /// <summary>
        /// Restricts rows to the accounts the user may see, unless showAll is set or no user is
        /// given.
        /// </summary>
        private static void GetAllowed(User user, bool showAll, StringBuilder sb)
        {
            if (!showAll && user != null)
            {
                sb.AppendLine(user.GetAllowedAccountSql("ba"));
            }
        }

        /// <summary>
        /// With a user, limits rows to that user's customer, with the id written into the text as a
        /// number; without a user no customer filter applies.
        /// </summary>
        private static void AddCustomerId(User user, StringBuilder sb)
        {
            if (user != null)
            {
                sb.AppendLine($"and ba.CustomerId = {user.CustomerId}");
            }
        }

        /// <summary>
        /// Adds one empty text column Tag_&lt;name&gt; per tag, each ending in a comma for the
        /// columns that follow.
        /// </summary>
        private static void AddTags(CalcMethodParams calcParams, StringBuilder sb)
        {
            if (calcParams.TagList == null || !calcParams.TagList.Any())
            {
                return;
            }

            foreach (var tag in calcParams.TagList)
            {
                sb.AppendLine($"'' as Tag_{tag},");
            }
        }
        /// <summary>
        /// Adds one empty text column Kodeid_&lt;id&gt; per address function, which FixAdrFunk
        /// later reads by the same names.
        /// </summary>
        private static void AddAdrFunk(List<int> addressFunctions, StringBuilder sb)
        {
            if (addressFunctions == null || !addressFunctions.Any())
            {
                return;
            }

            foreach (var adr in addressFunctions)
            {
                sb.AppendLine($"'' as Kodeid_{adr}, ");
            }
        }
    }
}
