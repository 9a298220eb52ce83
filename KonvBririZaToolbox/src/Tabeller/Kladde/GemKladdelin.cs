/*
 * Builds the INSERT command for one kladdelin (journal line) row from the object's properties.
 * GetSaveSql assigns a new KladdeLinId through Numrator when the current id is not positive. It
 * then binds every column as a typed parameter on the SqlConnection given to the constructor and
 * returns the command without executing it, so opening the connection and running the command are
 * up to the caller. Id allocation runs on a separate connection built from connectionString, not
 * on the supplied one. KontoTyper keeps name/value pairs that are serialized into the
 * KontoTypeFelter column as "name=value" lines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using KonvBririZaToolbox.Numrator;

namespace KonvBririZaToolbox.Tabeller.Kladde
{
  public class GemKladdelin
  {
    /// <summary>
    /// Created from the connection string, so each new id is fetched outside the connection in
    /// _sqlConnection.
    /// </summary>
    Numrator.Numrator _numrator;
    /// <summary>
    /// Only attached to the returned command. This class never opens or closes it.
    /// </summary>
    protected SqlConnection _sqlConnection;
    public GemKladdelin(SqlConnection connection, string connectionString)
    {
      _numrator = new Numrator.Numrator(connectionString);
      _sqlConnection = connection;
      KontoTypeFelter = new KontoTyper();
      Noter = new List<int>();
      Kommentarer = new List<int>();
    }

    public int FinselskabNr { get; set; }
    public string Art { get; set; }
    public double BogforBelob { get; set; }
    public string FinansNavn { get; set; }
    public string KontoTekst { get; set; }
    public string ModKontoTekst { get; set; }
    /// <summary>
    /// -1 means no id is assigned yet, and GetSaveSql replaces any value of 0 or below.
    /// </summary>
    public int KladdeLinId { get; set; } = -1;
    public int KladdeHovedId { get; set; }
    /// <summary>
    /// The default is evaluated when the object is created, so it is the day of construction with
    /// time 00:00.
    /// </summary>
    public DateTime BogforingsDato { get; set; } = DateTime.Today;
    public int KontoType { get; set; } = 1; // Defaultværdi
    public string KontoStreng { get; set; } = string.Empty;
    public KontoTyper KontoTypeFelter { get; set; }
    public double Maengde { get; set; } = 0;
    public double DebetBelob { get; set; } = 0;
    public double Belob { get; set; } = 0;
    public double KreditBelob { get; set; } = 0;
    public string AfventJN { get; set; } = "J";
    public int ModKontoType { get; set; } = 0;
    public string ModKontoStreng { get; set; } = string.Empty;
    public string BilagsNr { get; set; } = string.Empty;
    public int LinieNr { get; set; } = 0;
    public string Tekst { get; set; } = string.Empty;
    public string EksterntBilagsNr { get; set; } = string.Empty;
    public string ExternRevisionsspor { get; set; } = string.Empty;
    public int PostType { get; set; } = -1;
    public virtual SqlCommand GetSaveSql()
    {
      // The id is stored back on the object, so calling GetSaveSql twice yields two commands with
      // the same KladdeLinId instead of drawing a second id.
      if (!(KladdeLinId > 0)) KladdeLinId = _numrator.GetNextId("Kladdelin");

      var sql = new StringBuilder();

      sql.AppendLine($"Insert into kladdelin");
      sql.AppendLine($"(KladdeLinId, KladdeHovedId, BogforingsDato, KontoType, KontoStreng, Maengde, DebetBelob, Belob, KreditBelob, AfventJN, ModKontoType, ModKontoStreng,  BilagsNr, LinieNr,Tekst, KontoTypeFelter,EksterntBilagsNr,ExternRevisionsspor,PostType) ");
      // INSERT ... SELECT over the parameter values inserts exactly one row.
      sql.AppendLine($" select @KladdeLinId, @KladdeHovedId, @BogforingsDato,@KontoType, @KontoStreng, @Maengde, @DebetBelob, @Belob, @KreditBelob, @AfventJN, @ModKontoType, @ModKontoStreng,  @BilagsNr, @LinieNr, @Tekst, @KontoTypeFelter, @EksterntBilagsNr, @ExternRevisionsspor, @PostType ");

      var cmd = new SqlCommand(sql.ToString(), _sqlConnection);

      cmd.Parameters.Add(new SqlParameter { ParameterName = "KladdeLinId", DbType = DbType.Int32, Value = KladdeLinId });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "KladdeHovedId", DbType = DbType.Int32, Value = KladdeHovedId });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "BogforingsDato", DbType = DbType.DateTime, Value = BogforingsDato });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "KontoType", DbType = DbType.Int32, Value = KontoType });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "KontoStreng", DbType = DbType.String, Value = KontoStreng });
      // Quantity and amounts are bound as Double, so values pass as binary floating point rather
      // than decimal.
      cmd.Parameters.Add(new SqlParameter { ParameterName = "Maengde", DbType = DbType.Double, Value = Maengde });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "DebetBelob", DbType = DbType.Double, Value = DebetBelob });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "Belob", DbType = DbType.Double, Value = Belob });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "KreditBelob", DbType = DbType.Double, Value = KreditBelob });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "AfventJN", DbType = DbType.String, Value = AfventJN });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "ModKontoType", DbType = DbType.Int32, Value = ModKontoType });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "ModKontoStreng", DbType = DbType.String, Value = ModKontoStreng });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "BilagsNr", DbType = DbType.String, Value = BilagsNr });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "LinieNr", DbType = DbType.Int32, Value = LinieNr });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "Tekst", DbType = DbType.String, Value = Tekst });
      // Serialized through KontoTyper.ToString. An empty list gives an empty string, not NULL.
      cmd.Parameters.Add(new SqlParameter { ParameterName = "KontoTypeFelter", DbType = DbType.String, Value = KontoTypeFelter.ToString() });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "EksterntBilagsNr", DbType = DbType.String, Value = EksterntBilagsNr });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "ExternRevisionsspor", DbType = DbType.String, Value = ExternRevisionsspor });
      cmd.Parameters.Add(new SqlParameter { ParameterName = "PostType", DbType = DbType.Int32, Value = PostType });

      return cmd;
    }
    /// <summary>
    /// Both lists start empty and are not used by GetSaveSql.
    /// </summary>
    public List<int> Noter { get; set; }
    public List<int> Kommentarer { get; set; }
  }

  public class KontoTyper : List<KontoType>
  {
    /// <summary>
    /// Update value for the named subtype if found or else create new
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public void SetValue(string name, string value)
    {
      // Names are matched with case-sensitive Equals. SetValue("A","1") followed by
      // SetValue("A","2") leaves a single entry A=2, while "a" would add a second entry.
      var item = this.FirstOrDefault(n => n.Name.Equals(name));
      if (item == null)
      {
        item = new KontoType() { Name = name };
        Add(item);
      }
      // The value is assigned after the lookup, so it both updates existing entries and fills new
      // ones.
      item.Value = value;
    }

    /// <summary>
    /// Return teh elementens value as name=value,\r\n delimited
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      var sb = new StringBuilder();
      foreach (var kontoType in this)
      {
        // AppendLine ends every entry, the last included, with Environment.NewLine. Entries A=1
        // and B=2 give "A=1\r\nB=2\r\n" on Windows, in insertion order.
        sb.AppendLine(kontoType.Name + "=" + kontoType.Value);
      }
      return sb.ToString();
    }
  }

  public class KontoType
  {
    public string Name { get; set; }
    public string Value { get; set; }
  }
}
