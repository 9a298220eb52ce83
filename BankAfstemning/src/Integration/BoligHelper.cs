/*
 * Static helpers that read and write the accounting database behind
 * SystemData.Instance.ValdafenDb. Most methods build SQL text in a StringBuilder and pass it to
 * BririZaDatabase, which returns a bool, an int id or nothing. UpdateDsBankAccountFromBririZa and
 * GetNextId instead open their own SqlConnection and bind parameters. The bank sync copies
 * postings from an account's external table into dsbanktransaction with a running balance, then
 * resets the account's balances. Other methods create or update check accounts, check that rows
 * exist and suggest note type and journal header ids, and one static field caches the active
 * liquidity code list after first use.
 */
using BankAfstemning.Models;
using KonvToolbox;
using KonvBririZaToolbox.Db;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace BankAfstemning.Integration
{
    public static class BoligHelper
    {
        /// <summary>
        /// Cache for GetActiveLikvidKontiKoder; a null or whitespace value means not loaded yet,
        /// and nothing here clears it once set.
        /// </summary>
        private static string _activeLikvidKontiKoder;
        /// <summary>
        /// Joins the KodeId values of group LikvidKoder (loaded with argument 1) with commas, so
        /// ids 3 and 7 give "3,7". With no codes it stores "-1", which is not whitespace and is
        /// cached, so the lookup runs only once.
        /// </summary>
        public static string GetActiveLikvidKontiKoder()
        {
            if (string.IsNullOrWhiteSpace(_activeLikvidKontiKoder))
            {
                var kodeer = BoligKoder.GetByKodeGruppe(BoligKoder.LikvidKoder, 1);
                if (kodeer.Any())
                {
                    _activeLikvidKontiKoder = string.Join(",", kodeer.Select(c => c.KodeId.ToString()));
                }
                else
                {
                    _activeLikvidKontiKoder = "-1";
                }
            }

            return _activeLikvidKontiKoder;
        }

        /// <summary>
        /// Copies postings for the account's FinselskabNr and Art dated on or after fromDate from
        /// ExternalTableName into dsbanktransaction. Rows whose Id (the Finposid) already exists
        /// for this DSBankAccountId are skipped, so repeated runs add no duplicates. It returns
        /// doing nothing when bankAccount or its AccountImport is null.
        /// </summary>
        public static void UpdateDsBankAccountFromBririZa(BankAccount bankAccount, DateTime fromDate)
        {
            if (bankAccount?.AccountImport == null)
                return;

            // Spliced into the SQL as a literal -1 or 1, and every amount and sum below is
            // multiplied by it.
            var amountMultiply = bankAccount.AccountImport.InvertAmount ? -1 : 1;

            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var sb = new StringBuilder();
                // Balance of all postings before fromDate, 0 when there are none, so running
                // balances of imported rows continue from it.
                sb.AppendLine($"declare @StartSaldo decimal(15,2) = coalesce((select sum({amountMultiply}*belob) from  {bankAccount.ExternalTableName} (NOLOCK) Where finselskabnr = @finselskabnr and art = @art and bogforingsdato < @fraDato ),0)");

                sb.AppendLine("insert into dsbanktransaction");
                sb.AppendLine("( [DSBankAccountId], [CustomerId], [Id], [Date], [CreationDate], [Text], [Amount], [Type], [Currency], [State],  [NagId], [AccountBalance])");
                sb.AppendLine("select * from (");
                sb.AppendLine("select DSBankAccountId, CustomerId, Id, Date,  CreationDate, Text,  Amount, Type,  Currency,State,  NagId, @StartSaldo+AccountBalance as Lobende");
                sb.AppendLine("from (");
                sb.AppendLine("select ");
                sb.AppendLine("@bankAccountId as DSBankAccountId,");
                sb.AppendLine("0 as CustomerId,");
                sb.AppendLine("cast(Finposid as varchar(200)) as Id,");
                sb.AppendLine("Bogforingsdato as Date,");
                sb.AppendLine("Bogforingsdato as CreationDate,");
                sb.AppendLine("Tekst as Text,");
                sb.AppendLine($"{amountMultiply}*Belob as Amount,");
                sb.AppendLine("'Finpos' as Type,");
                sb.AppendLine("ValutaEnhed as Currency,");
                sb.AppendLine("'Booked' as State,");
                sb.AppendLine("Finposid NagId,");
                // Running total ordered by date, with FinposId breaking ties. Example: start saldo
                // 100 and postings 50 then -20 give AccountBalance 50 and 30, stored as 150 and
                // 130.
                sb.AppendLine($"(SUM ({amountMultiply}*Belob) OVER (ORDER BY Bogforingsdato, FinposId)) AS AccountBalance ");
                sb.AppendLine("from " + bankAccount.ExternalTableName + " (NOLOCK)");
                sb.AppendLine("Where finselskabnr = @finselskabnr");
                sb.AppendLine("and art = @art");
                sb.AppendLine("and bogforingsdato >= @fraDato ");
                sb.AppendLine(") tmp ) mdl");
                // The duplicate filter runs after the running total is computed, so rows already
                // present still count toward the balances of newly inserted rows.
                sb.AppendLine("where not exists (select * from dsbanktransaction ds (NOLOCK) where mdl.DSBankAccountId = ds.DSBankAccountId and ds.id = mdl.id)");

                // Reuses @StartSaldo for the total of all postings regardless of date and writes
                // it to both balance columns.
                sb.AppendLine($"set  @StartSaldo  = coalesce( (select sum({amountMultiply}*belob) from  {bankAccount.ExternalTableName} (NOLOCK) Where finselskabnr = @finselskabnr and art = @art ), 0)");
                sb.AppendLine("update dsbankAccount");
                sb.AppendLine("Set BookedBalance = @StartSaldo,");
                sb.AppendLine("AvailableBalance = @StartSaldo");
                sb.AppendLine("where dsbankAccountId = @bankAccountId");

                conn.Open();
                // The insert and the balance update go to the server as one batch in a single
                // ExecuteNonQuery, with the parameter names matching those in the SQL text.
                using (var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), conn))
                {
                    cmd.Parameters.Add(new SqlParameter("@bankAccountId", bankAccount.AccountId));
                    cmd.Parameters.Add(new SqlParameter("@finselskabnr", bankAccount.AccountImport.FinselskabNr));
                    cmd.Parameters.Add(new SqlParameter("@art", bankAccount.AccountImport.Art));
                    cmd.Parameters.Add(new SqlParameter("@fraDato", fromDate));
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Inserts one checkkonto row for the company and art, with a new id from the CHECKKONTO
        /// numerator and LikvidStatus set to the first LikvidKoder code. It returns without
        /// inserting when that list is null or empty. The name is cut to 40 characters, and
        /// FinKtoPlanArterId comes from the first matching Finktoplanarter row, or NULL if none
        /// matches.
        /// </summary>
        public static void CreateLikvidKontoInDb(string providerId, int finselskabNr, string art, string regNr, string kontoNr, string likvidTekst)
        {
            var numrator = new KonvBririZaToolbox.Numrator.Numrator(SystemData.Instance.ValdafenDb.Connectionstring);
            var kodeer = BoligKoder.LikvidKoder;
            if (kodeer == null)
                return;
            var likvidStatusKode = kodeer.FirstOrDefault();
            if (likvidStatusKode == null)
                return;

            var likvidStatus = likvidStatusKode.KodeId;
            var checkKontoId = numrator.GetNextId("CHECKKONTO");
            var sb = new StringBuilder();
            sb.AppendLine("INSERT INTO checkkonto");
            sb.AppendLine("([CheckKontoId], ");
            sb.AppendLine(" [FinSelskabNr], ");
            sb.AppendLine(" [CheckKontoNavn], ");
            sb.AppendLine(" [FinKtoPlanArterId], ");
            sb.AppendLine(" [PengeInstitut], ");
            sb.AppendLine(" [PIRegNr], ");
            sb.AppendLine(" [PIKontoNr], ");
            sb.AppendLine(" [Art], ");
            sb.AppendLine(" [FuldMagtTilBankJN], ");
            sb.AppendLine(" [TilMeldtTilBankJN], ");
            sb.AppendLine(" [TilMeldtTilPBSJN], ");
            sb.AppendLine(" [TilMeldtTilOSJN], ");
            sb.AppendLine(" [MedtagILikvidPlanJN], ");
            sb.AppendLine(" LikvidStatus, ");
            sb.AppendLine(" [VendFortegnVedIndlaes]");
            sb.AppendLine(")");
            sb.AppendLine("VALUES");
            sb.AppendLine($"({checkKontoId}, ");
            sb.AppendLine($" {finselskabNr}, ");
            sb.AppendLine($" {SqlHelper.ConvertToSqlString(likvidTekst.SafeSubstring(0, 40))}, ");
            sb.AppendLine($" (select top 1 Finktoplanarterid from Finktoplanarter (NOLOCK) where Finselskabnr = {finselskabNr} and Art = {SqlHelper.ConvertToSqlString(art)}), ");

            sb.AppendLine($" {SqlHelper.ConvertToSqlString(providerId)}, ");
            sb.AppendLine($" {SqlHelper.ConvertToSqlString(regNr)}, ");
            sb.AppendLine($" {SqlHelper.ConvertToSqlString(kontoNr)}, ");
            sb.AppendLine($" {SqlHelper.ConvertToSqlString(art)}, ");
            sb.AppendLine($" 'J', ");
            sb.AppendLine($" 'J', ");
            sb.AppendLine($" 'J', ");
            sb.AppendLine($" 'J', ");
            sb.AppendLine($" 'J', ");
            sb.AppendLine($" {likvidStatus}, ");
            // The new account never inverts signs on import, so InvertAmount in
            // UpdateDsBankAccountFromBririZa comes out as false for it.
            sb.AppendLine($" 'N'"); //VendFortegnVedIndlaes
            sb.AppendLine($");");

            BririZaDatabase.DoExecute(SystemData.Instance.ValdafenDb.DbConnection, sb.ToString(), true);
        }

        /// <summary>
        /// Sets LikvidStatus on the checkkonto row with that id; a null status is written as 0.
        /// </summary>
        public static void UpdateLikvidKontoStatus(int? likvidStatus, int accountId)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Update checkkonto");
            sb.AppendLine($"Set LikvidStatus = {likvidStatus ?? 0} ");
            sb.AppendLine($"Where checkkontoId = {accountId}");
            BririZaDatabase.DoExecute(SystemData.Instance.ValdafenDb.DbConnection, sb.ToString(), true);
        }

        /// <summary>
        /// Returns false without querying when the user setting KladdehovedId is null or not
        /// positive; otherwise returns true when Kladdelin has any row for that header.
        /// </summary>
        public static bool KladdeLinExists()
        {
            if (SystemData.Instance.UserSettings.KladdehovedId.GetValueOrDefault() <= 0)
                return false;

            return BririZaDatabase.Exists(SystemData.Instance.ValdafenDb.DbConnection, $"Select * from Kladdelin (NOLOCK) where kladdehovedid = {SystemData.Instance.UserSettings.KladdehovedId}");
        }

        /// <summary>
        /// Chooses a NOTETYPE code by preference: text exactly BILAG (rank 1), text starting with
        /// Bank (2), Diverse (3), else the unit-less group code first by KodeOrden, with nulls as
        /// 99999 (999). The outer top 1 ordered by rank takes the best one, so with no BILAG code a
        /// Bank code wins.
        /// </summary>
        public static int GetNoteTypeForslag()
        {
            var sb = new StringBuilder();

            sb.AppendLine("select top 1 kodeid from (");
            sb.AppendLine("select top 1 1 as orden, kodeid from kode (NOLOCK)");
            sb.AppendLine("where KodeTabel = 'NOTETYPE'");
            sb.AppendLine("and kodetekst = 'BILAG'");
            sb.AppendLine("union");
            sb.AppendLine("select top 1 2 as orden, kodeid from kode (NOLOCK)");
            sb.AppendLine("where KodeTabel = 'NOTETYPE'");
            sb.AppendLine("and kodetekst like 'Bank%'");
            sb.AppendLine("union");
            sb.AppendLine("select top 1 3 as orden, kodeid from kode (NOLOCK)");
            sb.AppendLine("where KodeTabel = 'NOTETYPE'");
            sb.AppendLine("and kodetekst = 'Diverse'");
            sb.AppendLine("union");
            // The inner ORDER BY sits in a derived table with TOP because SQL Server does not
            // allow ORDER BY directly on a UNION branch.
            sb.AppendLine("select * from (select top 1 999 as orden, kodeid from kode (NOLOCK)");
            sb.AppendLine("where KodeTabel = 'NOTETYPE'");
            sb.AppendLine("and KodeTabelGruppe is null ");
            sb.AppendLine("order by coalesce(KodeOrden,99999) ) t999 ) tmp order by orden");

            return BririZaDatabase.DoSql<int>(SystemData.Instance.ValdafenDb.DbConnection, sb.ToString());
        }

        /// <summary>
        /// Returns a non-template Kladdehoved id (SkabelonJN = 'N') owned by the current user or by
        /// nobody, since COALESCE makes a null EjetAf match, whose type's KladdeArt is in KLADDEART
        /// group 6. The result is 0 when none match, and with several matches no order picks which
        /// one is returned.
        /// </summary>
        public static int GetKladdeHovedIdForslag()
        {
            // A null user init counts as empty, and doubled single quotes keep the value inside
            // its SQL string literals.
            var userInit = (SystemData.Instance.ActiveUser.UserInit ?? string.Empty).Replace("'", "''");
            var sb = new StringBuilder();
            sb.AppendLine("select coalesce( ");
            sb.AppendLine("(SELECT top 1 KladdeHovedId FROM Kladdehoved (NOLOCK) ");
            sb.AppendLine("WHERE  COALESCE(EjetAf, '" + userInit + "') = '" + userInit + "'");
            sb.AppendLine("and KladdeTypeNr in (");
            sb.AppendLine("select KladdeTypeNr from KladdeType (NOLOCK)");
            sb.AppendLine("where KladdeArt in (");
            sb.AppendLine("select kodeid from kode (NOLOCK)");
            sb.AppendLine("where kodetabel = 'KLADDEART'");
            sb.AppendLine("and KodeTabelGruppe = 6))");
            sb.AppendLine("and SkabelonJN = 'N'),0) KladdeHovedId");

            return BririZaDatabase.DoSql<int>(SystemData.Instance.ValdafenDb.DbConnection, sb.ToString());
        }

        public static bool NoteExists(int noteId)
        {
            return BririZaDatabase.Exists(SystemData.Instance.ValdafenDb.DbConnection, $"select * From note (NOLOCK) where noteid = {noteId}");
        }

        /// <summary>
        /// True when a checkkonto row exists for this company and art, with art quoted by
        /// SqlHelper.ConvertToSqlString.
        /// </summary>
        public static bool LikvidKontoExists(int finselskabNr, string art)
        {
            return BririZaDatabase.Exists(SystemData.Instance.ValdafenDb.DbConnection, $"select * from checkkonto (NOLOCK) where FinSelskabNr = {finselskabNr} and Art = {SqlHelper.ConvertToSqlString(art)}");
        }

        public static int GetNextId(string tabelNavn, int antal = 1)
        {
            int ret = 0;
            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "declare @NextId int  exec dbo.sp_GetNextId @tabelNavn, @antal, @NextId output  select @NextId ";
                    cmd.Parameters.AddWithValue("@tabelNavn", (object)tabelNavn ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@antal", antal);
                    conn.Open();
                    try
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            reader.Read();
                            if (!Convert.IsDBNull(reader[0]))
                            {
                                ret = reader.GetInt32(0);
                            }
                        }
                    }
                    finally
                    {
                        // The finally block closes the connection even when reading throws.
                        conn.Close();
                    }
                }
            }

            return ret;
        }
    }
}
