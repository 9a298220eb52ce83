/*
 * Hands out the next number in a per-company number series through the stored procedure
 * dbo.sp_GetNextNr. GetNextAnsogerNr first reads the applicant company's AnsogerNrInterval from
 * AnsogSel, forces it to at least 1, and then asks GetNextNr for the next number in the "ANSOGSEL"
 * series of that company. The interval lookup and the number call each open and close their own
 * connection.
 */
using System;
using System.Data.SqlClient;
using KonvBririZaToolbox.Db;

namespace KonvBririZaToolbox.NrNumrator
{
  public class NrNumrator : DbAware
  {
    public NrNumrator(string connectionString) : base(connectionString)
    {
    }

    public NrNumrator(string server, string database, string user, string psw, bool integrated = false) : base(server, database, user, psw, integrated)
    {
    }

    /// <summary>
    /// Get the next id for a table, 
    /// </summary>
    /// <param name="tabelNavn"></param>
    /// <param name="nrInterval"></param>
    /// <returns></returns>
    int GetNextNr(string tabelNavn, int selskabNr, int nrInterval)
    {
      // The batch returns the procedure's return code in column 0 and @NextNr in column 1. Only
      // column 1 is used, and 0 is returned when it is NULL.
      int nextId = 0;
      using (var conn = GetConnection())
      {
        using (var command = conn.CreateCommand())
        {
          command.CommandText = " DECLARE @NextNr INTEGER " +
                                " DECLARE @@ErrorNo INTEGER " +
                  $" EXEC @@ErrorNo = dbo.sp_GetNextNr '{tabelNavn}', '{selskabNr}', '{nrInterval}', @NextNr OUTPUT " +
                  " SELECT @@ErrorNo, @NextNr ";
          conn.Open();
          try
          {
            using (SqlDataReader dr = command.ExecuteReader())
            {
              // The final SELECT of the batch always produces exactly one row, so the Read result
              // is not checked.
              dr.Read();
              if (!Convert.IsDBNull(dr[1]))
                nextId = dr.GetInt32(1);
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

    /// <summary>
    /// Dette er en specialist proc. der finder og anvender det normalt gyldige nummerinterval for nummerserien
    /// for besvarelserne. Nummerer indenfor den enkelte ansøger.
    /// </summary>
    /// <param name="ansogerSelskabNr"></param>
    /// <returns></returns>
    public int GetNextAnsogerNr(int ansogerSelskabNr)
    {
      // Defaults to 1 when the company has no AnsogSel row or the column is NULL.
      int interval = 1;
      using (var conn = GetConnection())
      {
        using (var command = conn.CreateCommand())
        {
          command.CommandText =
            $" select AnsogerNrInterval from AnsogSel where AnsogerSelskabNr = {ansogerSelskabNr} ";

          conn.Open();
          try
          {
            using (SqlDataReader dr = command.ExecuteReader())
            {
              if (dr.Read() && !Convert.IsDBNull(dr[0]))
                interval = dr.GetInt32(0);
            }
          }
          finally
          {
            conn.Close();
          }

          // Zero or negative intervals are clamped, so a stored -5 becomes 1.
          if (interval < 1)
            interval = 1;

          // Runs after the interval connection is closed, because GetNextNr opens a connection of
          // its own.
          return GetNextNr("ANSOGSEL", ansogerSelskabNr, interval);
        }
      }
    }
  }

}
