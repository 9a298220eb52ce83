/*
 * Runs SQL Server queries for the UI: a generic query-to-DataTable helper, a check of the
 * database's reported main version, the address-function codes in use, and the lookup of an
 * account's responsible user. GetDataTableAsync and BririZaLinkLevel build and close their own
 * SqlConnection per call. GetActivekoder and GetAnsvarligFromAdressFunction go through
 * SystemData.Instance.ValdafenDb. BankAdressfinderSql is the query that
 * GetAnsvarligFromAdressFunction binds its three parameters to.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BankAfstemning;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Kode;

namespace BankAfstemningUI.Database;

public static class DbFunctions
{
    /// <summary>
    /// Orden ranks a match on the account's EJENDOM as 1, its FINSELSKAB as 2 and the CHECKKONTO as
    /// 3. Top 1 with order by keeps the lowest rank, so a property-level function wins. The
    /// address, the function row and the address's BRUGER link must all be current against
    /// dbo.fn_Dato(), and BRUGER is joined to dsuser through matching user initials.
    /// </summary>
    public const string BankAdressfinderSql = @"
select top 1 * from (
select case f.Tabelnavn when 'EJENDOM' then 1 when 'FINSELSKAB' then 2  when 'CHECKKONTO' then 3 else  0 end as Orden, 
d.Userinit as Navn, d.DSUserId
              FROM   Adresse A (NOLOCK)
            JOIN AdrFunk F (NOLOCK) ON (A.AdresseIdent = F.AdresseIdent)
            JOIN AdrFunk F1 (NOLOCK) ON (A.AdresseIdent = F1.AdresseIdent and f1.Tabelnavn = 'BRUGER' and coalesce(f1.FraDato, dbo.fn_Dato()) <= dbo.fn_Dato() and coalesce(f1.TilDato, dbo.fn_Dato()) >=dbo.fn_Dato())
					 join bruger b (NOLOCK) on (b.brugerid = f1.RecordID)
            join dsuser d (NOLOCK) on (d.UserInit = b.BrugerInit)
              WHERE  ((F.Tabelnavn = 'EJENDOM'  AND  F.RecordID  =  (select top 1 ejendomid from ejendom e (NOLOCK) where FinSelskabNr = @FinselskabNr))
			     or (F.Tabelnavn = 'FINSELSKAB' AND F.RecordID  =  (select top 1 finselskabid from finselskab f (NOLOCK) where FinSelskabNr = @FinselskabNr))
				 or (F.Tabelnavn = 'CHECKKONTO' AND F.RecordID  =   @CheckKontoId))
                AND  F.Funktion  = @adrfunk
                AND  F.FraDato  <= dbo.fn_Dato()
                AND  (F.TilDato >= dbo.fn_Dato() OR F.TilDato IS NULL)
                AND  A.FraDato  <= dbo.fn_Dato()
                AND  (A.TilDato >= dbo.fn_Dato() OR A.TilDato IS NULL)
) tmp
where Orden > 0
order by orden ";

    /// <summary>
    /// Loads every row of sql into a new DataTable. A CommandTimeout of 0 means no time limit in
    /// ADO.NET. Any exception while executing or loading yields null, so callers must check for
    /// null. Opening the connection sits outside the try, so a failure there still throws.
    /// </summary>
    public static async Task<DataTable> GetDataTableAsync(string connectionstring,string sql)
    {
        using (var connection = new SqlConnection(connectionstring))
        using (var command = new SqlCommand(sql, connection))
        {
            await connection.OpenAsync();
            try
            {
                command.CommandTimeout = 0;
                var reader = await command.ExecuteReaderAsync();
                var datatable = new DataTable();
                datatable.Load(reader);

                return datatable;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                connection.Close();
            }
        }
    }

    /// <summary>
    /// Returns 1 only when the first row's CurrentMainVersion parses and is at least 2020.8, for
    /// example "2021.1" gives 1 and "2020.7" gives 0. If sp_GetDatabaseVersion does not exist, no
    /// row is read and the result is 0.
    /// </summary>
    public static int BririZaLinkLevel(string connectionstring)
    {
        using (var con = new SqlConnection(connectionstring))using (var command = new SqlCommand(@"if (EXISTS(SELECT * FROM sys.objects WHERE Name = 'sp_GetDatabaseVersion' AND Type = 'P') ) 	 EXEC sp_GetDatabaseVersion", con))
        {
            con.Open();
            try
            {
                command.CommandTimeout = 0;
                var reader = command.ExecuteReader();

                if (reader.Read())
                {
                    if (Version.TryParse(reader.SafeGet<string>("CurrentMainVersion"), out var v) && v >= new Version(2020, 8))
                    {
                        return 1;
                    }
                }
            }
            catch (Exception)
            {
                return 0;
            }
            finally
            {
                con.Close();
            }
        }
        return 0;
    }

    /// <summary>
    /// Keeps the visible codes whose KodeId appears as a Funktion in adrfunk rows for the three
    /// tables, in the order the rows arrive. An empty or null result gives an empty list, while an
    /// exception returns every visible code unfiltered.
    /// </summary>
    public static System.Collections.Generic.List<Kode> GetActivekoder()
    {
        var activekoder = new System.Collections.Generic.List<Kode>();
        var koder = BoligKoder.AdresseFunktionsKoder.Where(k => k.Synlig).ToList();

        try
        {
            var sql = new StringBuilder();
            sql.AppendLine("select distinct funktion from adrfunk af (NOLOCK)");
            sql.AppendLine("where tabelnavn in ('EJENDOM','FINSELSKAB', 'CHECKKONTO')");

            var dt = SystemData.Instance.ValdafenDb.GetDataTable(sql.ToString());
            if (dt?.Rows.Count > 0)
            {
                foreach (DataRow r in dt.Rows)
                {
                    var id = Convert.ToInt32(r[0]);
                    var k = koder.Find(c => c.KodeId == id);
                    if (k != null)
                    {
                        activekoder.Add(k);
                    }
                }
            }
        }
        catch
        {
            return koder;
        }

        return activekoder;
    }

    /// <summary>
    /// Returns the DSUserId of the first row, or 0 when no row matches or DSUserId is null.
    /// Funktion is matched against the negated AnsvarligId, so AnsvarligId 5 searches for -5.
    /// </summary>
    public static int GetAnsvarligFromAdressFunction(BankAccount bankaccount)
    {
        using (var connection = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
        { 
            using (var cmd = BaSqlCommand.GetSqlCommand(BankAdressfinderSql, connection))
            {
                connection.Open();
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@FinselskabNr", bankaccount.FinSelskabNr);
                cmd.Parameters.AddWithValue("@adrfunk", bankaccount.AnsvarligId == null ? (object) DBNull.Value : -bankaccount.AnsvarligId);
                cmd.Parameters.AddWithValue("@CheckKontoId", bankaccount.LinkedAccountId);
                using (var r = cmd.ExecuteReader())
                {
                    if (r.Read())
                    {
                        if (!Convert.IsDBNull(r["DSUserId"]))
                        {
                            return r.SafeGet<int>("DSUserId");
                        }
                    }
                }
            }
        }
        return 0;
    }
}
