/*
 * Saves an address-function record: CreateAdrFunk sends one parameterized INSERT into the AdrFunk
 * table built from an AdrFunk object. Only Tabelnavn, RecordId, Funktion, AdresseIdent and FraDato
 * are written, and the other properties of AdrFunk are ignored by this class. Each call opens its
 * own connection and closes it in a finally block, even when the insert fails.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using KonvBririZaToolbox.Db;

namespace KonvBririZaToolbox.Tabeller.Adresse
{

  public class AdrFunkHandler : DbAware
  {
    /// <summary>
    /// Insert into the AdrFunk table
    /// </summary>
    /// <returns>Returns teh sql string to use</returns>
    string InsertSql()
    {
      // The parameter names here must match the ones bound in CreateAdrFunk, or the INSERT fails
      // with an undeclared variable error.
      var sb = new StringBuilder();
      sb.AppendLine("INSERT INTO AdrFunk");
      sb.AppendLine("([Tabelnavn],[RecordID],[Funktion],[AdresseIdent],[FraDato])");
      sb.AppendLine("VALUES(@Tabelnavn, @RecordID, @Funktion, @AdresseIdent, @FraDato)");
      return sb.ToString();
    }

    /// <summary>
    /// Add a parameter
    /// </summary>
    /// <param name="query"></param>
    /// <param name="paramName"></param>
    /// <param name="paramtype"></param>
    /// <param name="value"></param>
    void AddAdrFunkParams(SqlCommand query, string paramName, DbType paramtype, object value)
    {
      // Creates a typed parameter on the given command and stores the value as passed, without any
      // null-to-DBNull conversion.
      var sqlParameter = query.CreateParameter();
      sqlParameter.ParameterName = paramName;
      sqlParameter.DbType = paramtype;
      sqlParameter.Value = value;
      query.Parameters.Add(sqlParameter);
    }

    /// <summary>
    /// Create, Save the AdrFunk into the database
    /// </summary>
    /// <param name="funktion"></param>
    public void CreateAdrFunk(AdrFunk funktion)
    {
      using (var conn = GetConnection())
      {
        using (var command = conn.CreateCommand())
        {
          command.CommandText = InsertSql();
          AddAdrFunkParams(command, "@Tabelnavn", DbType.String, funktion.Tabelnavn);
          AddAdrFunkParams(command, "@RecordID", DbType.Int32, funktion.RecordId);
          AddAdrFunkParams(command, "@Funktion", DbType.Int32, funktion.Funktion);
          AddAdrFunkParams(command, "@AdresseIdent", DbType.Int32, funktion.AdresseIdent);
          // DbType.Date drops the time-of-day part of FraDato.
          AddAdrFunkParams(command, "@FraDato", DbType.Date, funktion.FraDato);

          conn.Open();
          try
          {
            var status = command.ExecuteNonQuery();
          }
          finally
          {
            conn.Close();
          }
        }
      }
    }

    public AdrFunkHandler(string server, string database, string user, string psw, bool integrated = false) : base(server, database, user, psw, integrated)
    {
    }

    public AdrFunkHandler(string connectionString) : base(connectionString)
    {
    }
  }

  /// <summary>
  /// Holds one AdrFunk row. The DateTime properties default to DateTime.MinValue, and the string
  /// properties default to null when they are not set.
  /// </summary>
  public class AdrFunk
  {
    public string Tabelnavn { get; set; }
    public int RecordId { get; set; }
    public int Funktion { get; set; }
    public int AdresseIdent { get; set; }
    public DateTime FraDato { get; set; }
    public DateTime TilDato { get; set; }
    public int AdrFunkId { get; set; }
    public string Kommentar { get; set; }
    public string WebAdgangJn { get; set; }
    public DateTime WebAdgangFraDato { get; set; }
    public DateTime WebAdgangTilDato { get; set; }
    public DateTime ValgtFra { get; set; }
    public DateTime ValgtTil { get; set; }
    public string ValgtAf { get; set; }
    public string Suppleant { get; set; }
    public string AdrFunkAnonymiseretJn { get; set; }
  }
}
