/*
 * Holds contact rows (AdresseInfo) read from SQL Server. The full constructor loads them right
 * away when a finselskabNr is given. For each kode in the list it builds a union query over
 * finselskab, Ejendom and, when konto is supplied, CheckKonto. LoadType instead runs SQL supplied
 * by the caller and maps the rows through the same reader. Its SQL must therefore return the same
 * column aliases. Each load clears the list first, so it replaces earlier contents.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;

namespace BankAfstemning;

public class AdresseList : List<AdresseInfo>
{
    private readonly List<int> _koder;
    private readonly BririZaDatabase _valdafenDb;

    /// <summary>
    /// With finselskabNr null nothing is queried and the list stays empty.
    /// </summary>
    public AdresseList(BririZaDatabase valdafenDb, int? finselskabNr, string? konto, List<int> koder)
    {
        _valdafenDb = valdafenDb;
        _koder = koder;
        if (finselskabNr.HasValue)
        {
            LoadData(finselskabNr.Value, konto);
        }
    }

    /// <summary>
    /// _koder stays null here, so LoadType is the way to fill this list.
    /// </summary>
    public AdresseList(BririZaDatabase valdafenDb)
    {
        _valdafenDb = valdafenDb;
    }

    /// <summary>
    /// Clearing first makes a repeated call replace the previous rows rather than append to them.
    /// </summary>
    public void LoadType(string sql)
    {
        Clear();
        using (var sqlCon = new SqlConnection(_valdafenDb.Connectionstring))
        {
            var cmd = BaSqlCommand.GetSqlCommand(sql, sqlCon);
            sqlCon.Open();
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Add(ReadTransaction(reader));
                }

                sqlCon.Close();
            }
        }
    }

    /// <summary>
    /// Returns a select-list fragment aliased FullName. When the kode row for the address type has
    /// kodetabelgruppe 3, it joins KontaktNavn1 and KontaktNavn2 with a space. Otherwise it joins
    /// Navn1 and Navn2.
    /// </summary>
    public static string GetFullNameSql()
    {
        var sb = new StringBuilder();

        sb.AppendLine("( case when(select kodetabelgruppe from kode (NOLOCK) where kodeid = A.AdresseType) = 3 then concat(A.KontaktNavn1,' ', A.KontaktNavn2)  ");
        sb.AppendLine("else (concat(A.Navn1, ' ', A.Navn2))   end    ");
        sb.AppendLine(")  as FullName   ");
        return sb.ToString();
    }

    /// <summary>
    /// Emits one block per kode, with two selects (finselskab and Ejendom) or three when konto is
    /// non-blank. For example, _koder {10, 20} with konto set gives six selects joined by five
    /// unions, and without konto four selects and three unions. Each kode value is written into the
    /// SQL text, while finselskabNr and konto go in as parameters. UNION also drops duplicate rows
    /// across blocks.
    /// </summary>
    private string GetSql(string? konto)
    {
        var sb = new StringBuilder();

        foreach (var kode in _koder)
        {
            // A union goes only between blocks, never before the first, so the text starts with a
            // select.
            if (sb.Length > 0)
            {
                sb.AppendLine("union");
            }

            sb.AppendLine($"select  (select kodetekst from kode (NOLOCK) where kodeid = {kode}) as Funktion," +
                          $"(select Kodetekst from kode (NOLOCK) where kodeid = A.AdresseType) Type, Titel, {GetFullNameSql()}, A.SogeNavn, " +
                          $" coalesce(TelefonDirekte,TelefonArbejde) TelefonArbejde, TelefonMobil, Email FROM finselskab fs (NOLOCK) ");
            sb.AppendLine($"  join Adresse A (NOLOCK) on (A.AdresseId = dbo.sf_AktuelAdresseId('FINSELSKAB', fs.finselskabid, {kode}, dbo.fn_Dato())) ");
            sb.AppendLine("  where fs.FinselskabNr = @finselskabNr");
            sb.AppendLine("union");
            sb.AppendLine($"select  (select kodetekst from kode (NOLOCK) where kodeid = {kode}) as Funktion," +
                          $"(select Kodetekst from kode (NOLOCK) where kodeid = A.AdresseType) Type, Titel, {GetFullNameSql()},A.SogeNavn, " +
                          $" coalesce(TelefonDirekte,TelefonArbejde) TelefonArbejde, TelefonMobil, Email " +
                          $" FROM Ejendom fs (NOLOCK) ");
            sb.AppendLine($"  join Adresse A (NOLOCK) on (A.AdresseId = dbo.sf_AktuelAdresseId('EJENDOM', fs.Ejendomid, {kode}, dbo.fn_Dato())) ");
            sb.AppendLine($"   where fs.FinselskabNr = @finselskabNr");
            // Uses the same IsNullOrWhiteSpace test as LoadData, so @konto appears in the SQL
            // exactly when LoadData adds that parameter.
            if (!string.IsNullOrWhiteSpace(konto))
            {
                sb.AppendLine("union");
                sb.AppendLine($"select  (select kodetekst from kode (NOLOCK) where kodeid = {kode}) as Funktion," +
                              $"(select Kodetekst from kode (NOLOCK) where kodeid = A.AdresseType) Type, Titel,{GetFullNameSql()}, A.SogeNavn, " +
                              $" coalesce(TelefonDirekte,TelefonArbejde) TelefonArbejde, TelefonMobil, Email " +
                              $" FROM CheckKonto fs (NOLOCK) ");
                sb.AppendLine($"  join Adresse A (NOLOCK) on (A.AdresseId = dbo.sf_AktuelAdresseId('CHECKKONTO', fs.Checkkontoid, {kode}, dbo.fn_Dato())) ");
                sb.AppendLine($"   where fs.FinselskabNr = @finselskabNr");
                sb.AppendLine($"   and fs.Art = @konto");
            }
        }

        return sb.ToString();
    }

    private void LoadData(int finselskabNr, string? konto)
    {
        Clear();
        // An empty or null kode list would make GetSql return empty text, so it returns with an
        // empty list and opens no connection.
        if (_koder == null || !_koder.Any())
        {
            return;
        }

        using (var sqlCon = new SqlConnection(_valdafenDb.Connectionstring))
        {
            var cmd = BaSqlCommand.GetSqlCommand(GetSql(konto), sqlCon);
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@finselskabNr", finselskabNr);
            if (!string.IsNullOrWhiteSpace(konto))
            {
                cmd.Parameters.AddWithValue("@konto", konto);
            }

            sqlCon.Open();
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Add(ReadTransaction(reader));
                }

                sqlCon.Close();
            }
        }
    }

    /// <summary>
    /// Maps by column alias. TelefonArbejde holds TelefonDirekte when present, otherwise
    /// TelefonArbejde, because of the coalesce in the query.
    /// </summary>
    private AdresseInfo ReadTransaction(SqlDataReader reader)
    {
        return new AdresseInfo
        {
            Function = reader.SafeGet<string>("Funktion"),
            Type = reader.SafeGet<string>("Type"),
            Titel = reader.SafeGet<string>("Titel"),
            FullName = reader.SafeGet<string>("FullName"),
            SearchName = reader.SafeGet<string>("SogeNavn"),
            Phone = reader.SafeGet<string>("TelefonArbejde"),
            Mobile = reader.SafeGet<string>("TelefonMobil"),
            EMail = reader.SafeGet<string>("Email")
        };
    }
}
