/*
 * Gets the next free id for a table from dbo.sp_GetNextId, passing the table name as a SQL
 * parameter and a fixed 1 as the second argument. A null table name is sent as an empty string.
 * The method returns 0 when the procedure's output is NULL, and the connection is closed even if
 * reading fails.
 */
using System;
using System.Data.SqlClient;
using KonvBririZaToolbox.Db;

namespace KonvBririZaToolbox.Numrator
{
  public class Numrator : DbAware
  {
    public Numrator(string connectionString) : base(connectionString)
    {
    }

    public Numrator(string server, string database, string user, string psw, bool integrated = false) : base(server, database, user, psw, integrated)
    {
    }

    /// <summary>
    /// Get the next id for a table, 
    /// </summary>
    /// <param name="tabelNavn"></param>
    /// <returns></returns>
    public int GetNextId(string tabelNavn)
    {
      int nextId = 0;
      using (var conn = GetConnection())
      {
        using (var command = conn.CreateCommand())
        {
          command.CommandText = "declare @NextId int "+
                  " exec dbo.sp_GetNextId @TabelNavn, 1, @NextId output " +
                  " select @NextId ";
          command.Parameters.AddWithValue("@TabelNavn", tabelNavn ?? string.Empty);
          conn.Open();
          try
          {
            using (SqlDataReader dr = command.ExecuteReader())
            {
              dr.Read();
              if (!Convert.IsDBNull(dr[0]))
                nextId = dr.GetInt32(0);
            }
          }
          finally
          {
            conn.Close();
          }
        }
      }
      return nextId;
    }
  }
}
