/*
 * Reads and writes serialized archives kept in the ForrDef and ForrStat tables of a SQL Server
 * database. Connections come from a factory that each constructor registers in a named IoC
 * container. Each Load method runs one query, streams the archive column of each row and parses it
 * through DelphiStreamUtil.ReadArchive. The write methods rebuild the archive bytes in the same
 * layout: a signature, then per entry its type, Id, Caption, byte length and payload. Before that,
 * they replace the first entry's payload with a settings text encoded in code page 1252. Save only
 * updates existing rows, so CreateCopy inserts the row first, and CopyToDatabase chooses between
 * insert and update itself.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using IocToolbox;

namespace KonvBririZaToolbox.BrReader
{
    public class BrReader
    {
        /// <summary>
        /// Holds the SqlConnection factory; every database method gets a new connection through
        /// Create and disposes it in a using block.
        /// </summary>
        private readonly IoC _ioccontainer;

        /// <summary>
        /// With integrated true the connection uses Windows authentication and user and psw are
        /// ignored; otherwise both go into the connection string as given. The lambda captures
        /// these arguments and uses them each time a connection is created.
        /// </summary>
        public BrReader(string server, string database, string user, string psw, bool integrated = false)
        {
            _ioccontainer = IocHandler.Instance.GetIoC("BrReaderDB");
            _ioccontainer.UnRegister<SqlConnection>();
            _ioccontainer.Register<SqlConnection>(b =>
            {
                if (integrated) return new SqlConnection("Persist Security Info=False;Integrated Security=True;Initial Catalog="+database+";Data Source="+server);
                return new SqlConnection("Persist Security Info=False;User ID="+user+";Password="+psw+";Initial Catalog="+database+";Data Source="+server);
            }, false);
        }

        /// <summary>
        /// Same registration as the other constructor, except the factory passes the given
        /// connection string through unchanged.
        /// </summary>
        public BrReader(string conectionstring)
        {
            _ioccontainer = IocHandler.Instance.GetIoC("BrReaderDB");
            _ioccontainer.UnRegister<SqlConnection>();
            _ioccontainer.Register<SqlConnection>(b =>
            {
                return new SqlConnection(conectionstring);
            }, false);
            }

        /// <summary>
        /// Returns one parsed archive for each ForrDef row whose ForrDefID equals id, or an empty
        /// list when no row matches. A bad signature makes ReadArchive throw out of this method.
        /// </summary>
        public List<BrData> LoadById(int id)
        {
            var datalists = new List<BrData>();
            using (var conn = _ioccontainer.Create<SqlConnection>())
            {
                var sql = string.Format("Select forrdefarkiv from Forrdef (NOLOCK) where ForrDefID = {0}", id);
                
                var cmd = new SqlCommand(sql, conn);
                conn.Open();

                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        var arkivStream = dr.GetStream(0);
                        // Each row adds one BrData; a column with zero bytes still adds an empty
                        // BrData rather than failing.
                        datalists.Add(DelphiStreamUtil.ReadArchive(arkivStream));
                        
                    }
                    conn.Close();
                }
            }

            return datalists; ;
        }

        /// <summary>
        /// Parses the archive column of each ForrStat row with the given ForrStatID, skipping rows
        /// whose Navn is null.
        /// </summary>
        public List<BrData> LoadByForrStatId(int id)
        {
            var datalists = new List<BrData>();
            using (var conn = _ioccontainer.Create<SqlConnection>())
            {
                var sql = string.Format("Select forrdefarkiv,Navn from ForrStat (NOLOCK) where ForrStatID = {0}", id);
                

                var cmd = new SqlCommand(sql, conn);
                conn.Open();

                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Navn is tested first because GetString on a null column throws; such
                        // rows contribute nothing to the result.
                        if (Convert.IsDBNull(dr.GetValue(1)))
                            continue;
                        var arkivStream = dr.GetStream(0);
                       
                        var navn = dr.GetString(1);
                        datalists.Add(DelphiStreamUtil.ReadArchive(arkivStream));
                        

                    }
                    conn.Close();
                }
            }

            return datalists; ;
        }

        /// <summary>
        /// Follows the ForrDefID stored on the ForrStat row to its ForrDef row and parses that
        /// archive. top 1 keeps the subquery to a single value, so the equality stays valid even if
        /// several ForrStat rows match.
        /// </summary>
        public List<BrData> LoadforrDefByForrStatId(int id)
        {
            var datalists = new List<BrData>();
            using (var conn = _ioccontainer.Create<SqlConnection>())
            {
                var sql = string.Format("Select forrdefarkiv,Navn from forrdef (NOLOCK) where forrdefid = (select top 1 forrdefid from ForrStat (NOLOCK) where ForrStatID = {0})", id);


                var cmd = new SqlCommand(sql, conn);
                conn.Open();

                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Rows with a null Navn are skipped, for the same reason as in
                        // LoadByForrStatId.
                        if (Convert.IsDBNull(dr.GetValue(1)))
                            continue;
                        var arkivStream = dr.GetStream(0);

                        var navn = dr.GetString(1);
                        datalists.Add(DelphiStreamUtil.ReadArchive(arkivStream));


                    }
                    conn.Close();
                }
            }

            return datalists; ;
        }

        /// <summary>
        /// Replaces the table KonvTempForrData with a new one and inserts a single row describing
        /// the first entry's DataList. All keys are joined in DataCol1 and all values in DataCol2,
        /// each followed by the separator ;::;, with their count in Antal. For example, pairs a=1
        /// and b=2 give "a;::;b;::;", "1;::;2;::;" and 2. list2 needs at least one element, or the
        /// indexing throws.
        /// </summary>
        public void WriteToTemporaryTable(List<KeyValuePair<string, TuObjektMappe>> list2, int id)
        {
            var col1 = new StringBuilder("");
            var col2 = new StringBuilder("");
            int i = 0;

            foreach (var data in list2[0].Value.DataList)
            {
                col1.Append(data.Key);
                col1.Append(";::;");
                col2.Append(data.Value);
                col2.Append(";::;");
                i++;
            }

            // Drop and create run in this order on one connection, so the insert always goes into
            // a freshly created, empty table.
            var sqldrop = "if exists (select * from INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'KonvTempForrData') begin DROP TABLE KonvTempForrData end";
            var sql = "create table KonvTempForrData (TempDataID int identity(1,1), ForrDefID int, DataCol1 varchar(max), DataCol2 varchar(max), Antal int)";
            // VALUES lists only the four non-identity columns in table order; the server fills
            // TempDataID itself.
            var sql2 = string.Format("insert into KonvTempForrData values({0}, @Col1, @Col2, @Antal)", id);
            using (var conn = _ioccontainer.Create<SqlConnection>())
            {
                conn.Open();
                var cmddrop = new SqlCommand(sqldrop, conn);
                cmddrop.ExecuteNonQuery();
                var cmd = new SqlCommand(sql, conn);
                cmd.ExecuteNonQuery();
                
                var param = new SqlParameter("Col1", System.Data.SqlDbType.NVarChar) {Value = col1.ToString()};
                var param2 = new SqlParameter("Col2", System.Data.SqlDbType.NVarChar){Value = col2.ToString()};
                var param3 = new SqlParameter("Antal", System.Data.SqlDbType.Int) {Value = i};
                var cmdWrite = new SqlCommand(sql2, conn);
                cmdWrite.Parameters.Add(param);
                cmdWrite.Parameters.Add(param2);
                cmdWrite.Parameters.Add(param3);
                cmdWrite.ExecuteNonQuery();
                conn.Close();
            }
        }

        /// <summary>
        /// Encodes s in code page 1252, makes it the payload of list2's first entry, puts list2 in
        /// place of list1[0] and serializes every entry of every list in list1 into one archive.
        /// The archive is inserted as a new ForrDef row with navn and fg when no row has this id;
        /// otherwise it is written over the existing row's archive. Returns a status text for each
        /// outcome. Null or empty lists give the input error text, and any exception is caught and
        /// returned as text with its details.
        /// </summary>
        public string CopyToDatabase(string s, List<KeyValuePair<string, TuObjektMappe>> list2 , List<List<KeyValuePair<string, TuObjektMappe>>> list1, int id, string fg, string navn)
        {
            try
            {
                // Code page 1252 stores each character as one byte; characters it cannot represent
                // are replaced by the encoding's fallback character.
                var bytes = Encoding.GetEncoding(1252).GetBytes(s);
                var ms = new MemoryStream(bytes) { Position = 0 };
                // Both lists must be non-empty; the null-conditional test also treats a null list
                // as empty.
                if (list2?.Count > 0)
                {
                    if (list1?.Count > 0)
                    {
                        // This changes the caller's objects: the first entry's stream is replaced
                        // and list1[0] becomes list2, so the new payload is what gets serialized
                        // for the first list.
                        list2[0].Value.ObjektStream = ms;
                        list1[0] = list2;
                        list2[0].Value.ObjektStream.Position = 0;
                        System.IO.Stream arkivStream = new MemoryStream();
                        arkivStream.SetLength(0);
                        // Layout read back by ReadArchive: a signature integer, then for each
                        // entry its type as an integer, Id, Caption, payload length and the
                        // payload bytes.
                        ValdafenDelphiSysStream.StreamWriteInteger(arkivStream,
                            Convert.ToInt32(ValdafenDelphiSysArkiv.ArkivSignature1));
                        foreach (var objektlist in list1)
                        {
                            foreach (var objektMappe in objektlist)
                            {
                                var arkivMappe = objektMappe.Value;
                                ValdafenDelphiSysStream.StreamWriteInteger(arkivStream,
                                    Convert.ToInt32(arkivMappe.ObjektType));
                                ValdafenDelphiSysStream.StreamWriteStr(arkivStream, arkivMappe.Id);
                                ValdafenDelphiSysStream.StreamWriteStr(arkivStream, arkivMappe.Caption);
                                ValdafenDelphiSysStream.StreamWriteInteger(arkivStream,
                                    Convert.ToInt32(arkivMappe.ObjektStream.Length));
                                // An empty payload writes only its zero length, matching the
                                // reader, which reads no bytes when the size is 0.
                                if (arkivMappe.ObjektStream.Length > 0)
                                {
                                    arkivMappe.ObjektStream.Position = 0;

                                    // The position is reset because the stream may already have
                                    // been read. The second argument of CopyTo is the buffer size,
                                    // so everything from the start is copied.
                                    arkivMappe.ObjektStream.CopyTo(arkivStream,
                                        Convert.ToInt32(arkivMappe.ObjektStream.Length));
                                }
                            }

                        }
                        arkivStream.Position = 0;

                        arkivStream.Position = 0;
                        // ReadFully rewinds the stream itself and returns the archive as the byte
                        // array for the varbinary parameter.
                        var data = DelphiStreamUtil.ReadFully(arkivStream, arkivStream.Length);
                        // Yields 1 when a ForrDef row with this id exists and 0 otherwise. The
                        // outer select has no FROM, so it always returns exactly one row, and
                        // coalesce turns an empty inner result into 0.
                        var sqlcheck =
                            string.Format(
                                    "select coalesce((select 1 where exists(select * from ForrDef (NOLOCK) where ForrDefID = {0})),0)",
                                    id);
                        int count = 0;
                        using (var conn = _ioccontainer.Create<SqlConnection>())
                        {
                            using (var cmd = new SqlCommand(sqlcheck, conn))
                            {
                                conn.Open();
                                using (SqlDataReader dr = cmd.ExecuteReader())
                                {
                                    while (dr.Read())
                                    {
                                        count = Convert.ToInt32(dr[0]);
                                    }
                                }
                            }
                        }

                        if (count == 0)
                        {
                            // VALUES without a column list depends on ForrDef's column order: id,
                            // name, fg, two nulls, the archive and a final null.
                            var sqlinsert = string.Format("insert into ForrDef VALUES({0}, @navn, @fg, null, null, convert(varbinary(max), @bytes), null)", id);
                            var param = new SqlParameter("@bytes", System.Data.SqlDbType.VarBinary)
                            {
                                Direction = System.Data.ParameterDirection.Input,
                                Size = (data.Length),
                                Value = data
                            };
                            
                            using (var conn = _ioccontainer.Create<SqlConnection>())
                            {
                                using (var cmd = new SqlCommand(sqlinsert, conn))
                                {
                                    conn.Open();
                                    cmd.Parameters.Add(param);
                                    cmd.Parameters.AddWithValue("@navn", navn ?? "");
                                    // A null fg is sent as DBNull because a parameter whose value
                                    // is null counts as not supplied; a null navn becomes the
                                    // empty string instead.
                                    cmd.Parameters.AddWithValue("@fg", (object)fg ?? DBNull.Value);
                                    cmd.ExecuteNonQuery();
                                }
                    

                            }

                            return "Forretningsgang nu oprettet.";
                        }

                        // Update path: only the archive column changes; the existing row's name
                        // and fg stay as they are.
                        var sqlupdate = string.Format("update ForrDef set ForrDefArkiv = @bytes where ForrDefID = {0}", id);
                        var paramu = new SqlParameter("@bytes", System.Data.SqlDbType.VarBinary)
                        {
                            Direction = System.Data.ParameterDirection.Input,
                            Size = (data.Length),
                            Value = data
                        };
                        using (var conn = _ioccontainer.Create<SqlConnection>())
                        {
                            using (var cmd = new SqlCommand(sqlupdate, conn))
                            {
                                conn.Open();
                                cmd.Parameters.Add(paramu);
                                cmd.ExecuteNonQuery();
                            }
                        }

                        return "Databasen er nu opdateret.";
                    }
                }
                return "Inputdata fejl";
            }
            catch (Exception ex)
            {

                return "Der er fejl: " + ex?.ToString();
            }
        }

        /// <summary>
        /// Builds the settings text from the first entry's DataList and stores it as that entry's
        /// payload. It then serializes all entries of all BrData items in list2, in the same layout
        /// as CopyToDatabase, and writes the result into the existing ForrDef row with this id.
        /// </summary>
        public void Save(List<BrData> list2, int id)
        {
            var bytes = Encoding.GetEncoding(1252).GetBytes(GetSettings(list2));
            var ms = new MemoryStream(bytes) { Position = 0 };
            if (list2?.Count > 0)
            {
                // The settings text replaces the payload in place, so the caller's BrData is
                // changed too.
                list2[0][0].ObjektStream = ms;
                list2[0][0].ObjektStream.Position = 0;
                System.IO.Stream arkivStream = new MemoryStream();
                arkivStream.SetLength(0);
                ValdafenDelphiSysStream.StreamWriteInteger(arkivStream,
                    Convert.ToInt32(ValdafenDelphiSysArkiv.ArkivSignature1));
                foreach (var objektlist in list2)
                {
                    foreach (var objektMappe in objektlist)
                    {
                        var arkivMappe = objektMappe;
                        ValdafenDelphiSysStream.StreamWriteInteger(arkivStream,
                            Convert.ToInt32(arkivMappe.ObjektType));
                        ValdafenDelphiSysStream.StreamWriteStr(arkivStream, arkivMappe.Id);
                        ValdafenDelphiSysStream.StreamWriteStr(arkivStream, arkivMappe.Caption);
                        ValdafenDelphiSysStream.StreamWriteInteger(arkivStream,
                            Convert.ToInt32(arkivMappe.ObjektStream.Length));
                        if (arkivMappe.ObjektStream.Length > 0)
                        {
                            arkivMappe.ObjektStream.Position = 0;

                            arkivMappe.ObjektStream.CopyTo(arkivStream,
                                Convert.ToInt32(arkivMappe.ObjektStream.Length));
                        }
                    }

                }
                arkivStream.Position = 0;

                arkivStream.Position = 0;
                var data = DelphiStreamUtil.ReadFully(arkivStream, arkivStream.Length);
                var sqlcheck =
                    string.Format(
                            "select coalesce((select 1 where exists(select * from ForrDef (NOLOCK) where ForrDefID = {0})),0)",
                            id);
                int count = 0;
                using (var conn = _ioccontainer.Create<SqlConnection>())
                {
                    using (var cmd = new SqlCommand(sqlcheck, conn))
                    {
                        conn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                count = Convert.ToInt32(dr[0]);
                            }
                        }
                    }
                }

                // When no row exists nothing is written and the method returns silently; a caller
                // that needs a new row must insert it first, as CreateCopy does.
                if(count == 0)
                    return;

                var sqlupdate = string.Format("update ForrDef set ForrDefArkiv = @bytes where ForrDefID = {0}", id);
                var paramu = new SqlParameter("@bytes", System.Data.SqlDbType.VarBinary)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Size = (data.Length),
                    Value = data
                };
                using (var conn = _ioccontainer.Create<SqlConnection>())
                {
                    using (var cmd = new SqlCommand(sqlupdate, conn))
                    {
                        conn.Open();
                        cmd.Parameters.Add(paramu);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure a ForrDef row with this id exists, inserting one with navn, fg and null for
        /// the remaining columns when it is missing, then calls Save to fill in the archive. The
        /// insert has to come first because Save only updates.
        /// </summary>
        public void CreateCopy(List<BrData> list2, int id, string fg, string navn)
        {
            var sqlcheck =
                    string.Format(
                            "select coalesce((select 1 where exists(select * from ForrDef (NOLOCK) where ForrDefID = {0})),0)",
                            id);
                int count = 0;
                using (var conn = _ioccontainer.Create<SqlConnection>())
                {
                    using (var cmd = new SqlCommand(sqlcheck, conn))
                    {
                        conn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                count = Convert.ToInt32(dr[0]);
                            }
                        }
                    }
                }
            if (count == 0)
            {
                var sqlinsert = string.Format("insert into ForrDef VALUES({0}, @navn, @fg, null, null, null, null)", id);
             
                using (var conn = _ioccontainer.Create<SqlConnection>())
                {
                    using (var cmd = new SqlCommand(sqlinsert, conn))
                    {
                        conn.Open();
                        // As in CopyToDatabase, a null navn becomes the empty string and a null fg
                        // becomes DBNull.
                        cmd.Parameters.AddWithValue("@navn", navn ?? "");
                        cmd.Parameters.AddWithValue("@fg", (object)fg ?? DBNull.Value);
                        cmd.ExecuteNonQuery();
                    }


                }
            }
            Save(list2,id);
        }

        /// <summary>
        /// Produces one key=value line per entry of the first item's DataList, each ended by CRLF.
        /// For example, pairs a=1 and b=2 give a=1, CRLF, b=2, CRLF. An empty list2, or an empty
        /// first item, makes the indexing throw.
        /// </summary>
        private string GetSettings(List<BrData> list2)
        {
            var dataitem = list2[0][0];
            var sb = new StringBuilder("");
            foreach (var data in dataitem.DataList)
            {
                sb.Append(data.Key);
                sb.Append("=");
                sb.Append(data.Value);
                sb.Append("\r\n");
            }

            return sb.ToString();
        }

        


    }
}
