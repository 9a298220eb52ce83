using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace KonvBririZaToolbox.Tabeller.Kladde
{
  /// <summary>
  /// An existing journal (kladdehoved) that new finance lines are added to. The lines are kept in
  /// memory until Save writes them all.
  /// </summary>
  public class GemKladdehoved
  {
    private readonly string _connectionString;
    private readonly SqlConnection _sqlConnection;
    private readonly List<FinansGemKladdelin> _linier = new List<FinansGemKladdelin>();

    public GemKladdehoved(string connectionString, int kladdehovedId)
    {
      _connectionString = connectionString;
      _sqlConnection = new SqlConnection(connectionString);
      KladdeHovedId = kladdehovedId;
    }

    public int KladdeHovedId { get; }

    /// <summary>
    /// The highest LinieNr in the journal, 0 for an empty journal; new lines are numbered after it.
    /// </summary>
    public int GetMaxLinjeNr()
    {
      using (var connection = new SqlConnection(_connectionString))
      using (var command = new SqlCommand("select coalesce(max(LinieNr), 0) from Kladdelin (NOLOCK) where KladdeHovedId = @KladdeHovedId", connection))
      {
        command.Parameters.AddWithValue("@KladdeHovedId", KladdeHovedId);
        connection.Open();
        return (int)command.ExecuteScalar();
      }
    }

    /// <summary>
    /// A new line of this journal; it is written by the next Save.
    /// </summary>
    public FinansGemKladdelin OpretFinansKladdelin()
    {
      var linie = new FinansGemKladdelin(_sqlConnection, _connectionString) { KladdeHovedId = KladdeHovedId };
      _linier.Add(linie);
      return linie;
    }

    /// <summary>
    /// Inserts the lines not saved yet. Each note in Noter and Kommentarer is tied to its line in
    /// Kladdelindim, as the postings' notes are in FinPosdim: Nr is the note id and Dimension the
    /// note dimension (code table DIMENSION, group 21).
    /// </summary>
    public void Save()
    {
      _sqlConnection.Open();
      try
      {
        foreach (var linie in _linier)
        {
          using (var command = linie.GetSaveSql())
          {
            command.ExecuteNonQuery();
          }

          foreach (var noteId in linie.Noter.Concat(linie.Kommentarer))
          {
            using (var command = new SqlCommand("insert into Kladdelindim (KladdeLinId, Nr, Dimension) select @KladdeLinId, @Nr, (select top 1 KodeId from Kode (NOLOCK) where KodeTabel = 'DIMENSION' and KodeTabelGruppe = 21)", _sqlConnection))
            {
              command.Parameters.AddWithValue("@KladdeLinId", linie.KladdeLinId);
              command.Parameters.AddWithValue("@Nr", noteId);
              command.ExecuteNonQuery();
            }
          }
        }
        _linier.Clear();
      }
      finally
      {
        _sqlConnection.Close();
      }
    }
  }
}
