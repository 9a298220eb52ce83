/*
 * Reads one Note row through the query from GetNoteExportSql and turns its content into either a
 * file on disk or a named in-memory stream. The content comes from one of three sources. When
 * ExternReferenceID is above 0, it comes from the IMAGES table of another database, whose server,
 * database, user and encoded password come from the first entry of the ForretningsgangDefinition
 * loaded by forrDefId. Otherwise, when Type is 3, it is the file named in Henvisning. In every
 * other case it is the NoteRtf column, aliased as data. Both Export overloads branch the same way,
 * and any exception leaves them as a plain Exception carrying only the original message.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Forretningsgang;
using KonvBririZaToolbox.Generel;

namespace KonvBririZaToolbox.Note
{
  public class NoteExport : DbAware
  {
    public NoteExport(string server, string database, string user, string psw, bool integrated = false) : base(server, database, user, psw, integrated)
    {
    }

    public NoteExport(string connectionString) : base(connectionString)
    {
    }

    /// <summary>
    /// Returns the path of the file built from path and the cleaned filnavn. It returns an empty
    /// string when no row matches noteid. The path is returned even when nothing is written because
    /// the content column is NULL. For external images the written file gets the stored extension
    /// appended, and the returned path does not include that extension.
    /// </summary>
    public string Export(int noteid, string path)
    {
      string filename = string.Empty;
      var sql = GetNoteExportSql(noteid);
      using (var conn = this.GetConnection())
      {
        try
        {
          conn.Open();
          var cmd = new SqlCommand(sql, conn);
          var sqlReader = cmd.ExecuteReader();
          // Only the first row is used, and noteid is the key, so at most one note is exported.
          if (sqlReader.Read())
          {
            int type = sqlReader.SafeGet<int>("type");

            // Cleanup replaces every invalid file-name character with '_' before the combine, so
            // "a/b.txt" becomes "a_b.txt".
            filename =
              Path.Combine(path, Cleanup(sqlReader.SafeGet<string>("filnavn")));

            string notePath = sqlReader.SafeGet<string>("Henvisning", string.Empty);

            int externId = sqlReader.SafeGet<int>("ExternReferenceID", 0);
            int forrDefId = sqlReader.SafeGet<int>("forrdefid", 0);

            // An external reference wins over Type, so a type 3 note that has an ExternReferenceID
            // is still read from IMAGES.
            if (externId > 0)
            {
              var defHandler = new ForretningsgangDefinition(ConnectionString);
              defHandler.LoadById(forrDefId);

              // Every setting falls back to an empty string when the definition lacks the key, and
              // the password is decoded before it goes into the connection string.
              var uddbserver = defHandler.DefinitionData[0].GetValue("DatabaseServer", "");
              var uddb = defHandler.DefinitionData[0].GetValue("Database", "");
              var uddbuser = defHandler.DefinitionData[0].GetValue("Brugernavn", "");
              var uddbpsw = defHandler.DefinitionData[0].GetValue("Kodeord", "");
              uddbpsw = BririZa4Base64.Decode(uddbpsw);

              // This connection uses SQL login credentials from the definition, not the
              // credentials of this instance's own connection.
              using (var uddbconn = new SqlConnection(string.Format("Persist Security Info={0};User ID={1};Password={2};Initial Catalog={3};Data Source={4}", false, uddbuser, uddbpsw, uddb, uddbserver)))
              {
                uddbconn.Open();
                // The query reads the image row and its extension from the external database.
                var images = new SqlCommand(string.Format("select imagetext, format as filExt from IMAGES (nolock) where doc_id = {0}", externId), uddbconn);
                var sqlreaderImage = images.ExecuteReader();
                // Only the first image row for the doc_id is used, and a NULL imagetext writes no
                // file.
                if (sqlreaderImage.Read())
                {
                  if (!Convert.IsDBNull(sqlreaderImage["imagetext"])) File.WriteAllBytes(filename + sqlreaderImage.SafeGet<string>("filExt"), (byte[])sqlreaderImage["imagetext"]);
                }
              }
            }
            else
            {
              switch (type)
              {
                // Type 3 notes reference a file. An empty Henvisning, or one that points to a
                // missing file, raises an exception that includes the noteid.
                case 3:
                  if (!string.IsNullOrEmpty(notePath))
                  {
                    if (File.Exists(notePath))
                      File.Copy(notePath, filename);
                    else
                      throw new Exception($"Fil til henvisning ikke fundet, noteid='{noteid}', Filnavn='{notePath}'");
                  }
                  else
                    throw new Exception($"Fil til henvisning ikke fundet, noteid='{noteid}'");
                    break;
                default:
                  // Writes the NoteRtf bytes as they are. A NULL column leaves no file, but
                  // filename is still returned.
                  if (!Convert.IsDBNull(sqlReader["data"])) File.WriteAllBytes(filename, (byte[])sqlReader["data"]);
                  break;
              }
            }
          }
        }
        catch (Exception exp)
        {
          // Only the message survives, so callers cannot see the original exception type or stack
          // trace.
          throw new Exception(exp.Message);
        }
      }
      return filename;
    }

    /// <summary>
    /// Gemmer note som memorystream til filupload på API
    /// </summary>
    /// <param name="noteid"></param>
    /// <returns></returns>
    public KeyValuePair<string, MemoryStream> Export(int noteid)
    {
      // Returns the note's file name and its content as a MemoryStream. The stream is null when no
      // row matches or the content is NULL, and the caller owns it and must dispose it.
      string filename = string.Empty;
      MemoryStream stream = null;
      var sql = GetNoteExportSql(noteid);
      using (var conn = this.GetConnection())
      {
        try
        {
          conn.Open();
          var cmd = new SqlCommand(sql, conn);
          var sqlReader = cmd.ExecuteReader();
          if (sqlReader.Read())
          {
            int type = sqlReader.SafeGet<int>("type");

            // Unlike the path overload, this name is not passed through Cleanup.
            filename = sqlReader.SafeGet<string>("filnavn");
            string notePath = sqlReader.SafeGet<string>("Henvisning", string.Empty);

            int externId = sqlReader.SafeGet<int>("ExternReferenceID", 0);
            int forrDefId = sqlReader.SafeGet<int>("forrdefid", 0);

            if (externId > 0)
            {
              var defHandler = new ForretningsgangDefinition(ConnectionString);
              defHandler.LoadById(forrDefId);
              var uddbserver = defHandler.DefinitionData[0].GetValue("DatabaseServer", "");
              var uddb = defHandler.DefinitionData[0].GetValue("Database", "");
              var uddbuser = defHandler.DefinitionData[0].GetValue("Brugernavn", "");
              var uddbpsw = defHandler.DefinitionData[0].GetValue("Kodeord", "");
              uddbpsw = BririZa4Base64.Decode(uddbpsw);

              using (var uddbconn = new SqlConnection(string.Format("Persist Security Info=False;User ID={0};Password={1};Initial Catalog={2};Data Source={3}", uddbuser, uddbpsw, uddb, uddbserver)))
              {
                uddbconn.Open();
                var images = new SqlCommand(string.Format("select imagetext, format as filExt from IMAGES (nolock) where doc_id = {0}", externId), uddbconn);
                var sqlreaderImage = images.ExecuteReader();
                if (sqlreaderImage.Read())
                {
                  if (!Convert.IsDBNull(sqlreaderImage["imagetext"]))
                  {
                    byte[] imageData = (byte[])sqlreaderImage["imagetext"];
                    // Here the extension is appended to the returned key itself, for example "42."
                    // plus "pdf" gives "42.pdf".
                    filename += sqlreaderImage.SafeGet<string>("filExt");
                    // Wraps the byte array directly, and the position starts at 0.
                    stream = new MemoryStream(imageData);
                  }
                }
              }
            }
            else
            {
              switch (type)
              {
                case 3:
                  if (!string.IsNullOrEmpty(notePath))
                  {
                    if (File.Exists(notePath))
                    {
                      if (File.Exists(notePath))
                      {
                        using (FileStream SourceStream = File.OpenRead(notePath))
                        {
                          // The stream is sized to the file length and filled through its
                          // underlying buffer, and its position is left at 0 so readers start at
                          // the first byte.
                          stream = new MemoryStream();
                          stream.SetLength(SourceStream.Length);
                          SourceStream.Read(stream.GetBuffer(), 0, (int)SourceStream.Length);
                        }
                      }
                    }
                    else
                      throw new Exception($"Fil til henvisning ikke fundet, noteid='{noteid}', Filnavn='{notePath}'");
                  }
                  else
                    throw new Exception($"Fil til henvisning ikke fundet, noteid='{noteid}'");
                  break;
                default:
                  if (!Convert.IsDBNull(sqlReader["data"]))
                  {
                    byte[] imageData = (byte[])sqlReader["data"];
                    // Same rule as in the path overload: a NULL data column leaves the stream
                    // null.
                    stream = new MemoryStream(imageData);
                  }
                  break;
              }
            }
          }
        }
        catch (Exception exp)
        {
          throw new Exception(exp.Message);
        }
      }
      return new KeyValuePair<string, MemoryStream>(filename, stream);
    }


    /// <summary>
    /// Throws ArgumentNullException named after param, or after an empty name when param is null,
    /// whenever fieldnoType is 0 or negative.
    /// </summary>
    void TjekFieldDefined(int fieldnoType, string param)
    {
      if (fieldnoType <= 0)
        throw new ArgumentNullException(param ?? "", "Feltnavn skal være defineret i export SQL ");

    }
    /// <summary>
    /// Sikre at der ikke altid er rene filnavne i kr. style
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    private string Cleanup(string input)
    {
      // Each invalid character is replaced in turn. On Windows, "x:y?.rtf" becomes "x_y_.rtf".
      return System.IO.Path.GetInvalidFileNameChars().Aggregate(input, (current, c) => current.Replace(c, '_'));
    }

    /// <summary>
    /// Builds the export query for one note. filnavn is Filnavn when it is non-blank, otherwise
    /// NoteID plus "." plus an extension chosen by Type: 1 gives rtf, 2 gives ole, 7 gives txt, and
    /// anything else gives FilExt or an empty string. So note 42 of type 1 without Filnavn becomes
    /// "42.rtf", and type 5 with no FilExt becomes "42.". forrDefId does not depend on the note: it
    /// is the first ForrDef whose ForretningsGang is a 'Forretningsgang' code in group 53, or 0.
    /// </summary>
    public string GetNoteExportSql(int noteid)
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendLine(@"SELECT NoteID,");
      sb.AppendLine(@"				Type,");
      sb.AppendLine(@"				case");
      sb.AppendLine(@"				when coalesce(Filnavn,'') <> '' then Filnavn");
      sb.AppendLine(@"				else (CAST(Noteid AS VARCHAR(MAX))) + '.' +");
      sb.AppendLine(@"					CASE Type");
      sb.AppendLine(@"						WHEN 1 THEN 'rtf'");
      sb.AppendLine(@"						WHEN 2 THEN 'ole'");
      sb.AppendLine(@"						WHEN 7 THEN 'txt'");
      sb.AppendLine(@"						ELSE COALESCE(FilExt, '')");
      sb.AppendLine(@"					END");
      sb.AppendLine(@"				END AS filnavn,");
      sb.AppendLine(@"				Henvisning, NoteRtf as data, ExternReferenceID,");
      sb.AppendLine(@"				coalesce((select top 1 forrDefId from ForrDef (NOLOCK) where ForretningsGang in (select kodeid from kode (NOLOCK) where kodetabel = 'Forretningsgang' and KodeTabelGruppe in (53))),0) as forrDefId");
      sb.AppendLine(@"FROM Note(NOLOCK)");
      sb.AppendLine(string.Format(@"Where noteid = {0}", noteid));
      return sb.ToString();
    }
  }
}
