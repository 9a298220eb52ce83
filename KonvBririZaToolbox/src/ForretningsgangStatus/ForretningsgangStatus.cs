/*
 * Keeps a list of TuObjektMappe entries that it reads from and writes back to the binary
 * ForrStatArkiv column of one ForrStat row in SQL Server. The constructors register a
 * SqlConnection factory on the "DB" IoC container, and each database method creates, opens and
 * disposes its own connection from it. Loading either takes a ForrStatId directly or first looks
 * it up from table name, record id and forretningsgang, then replaces the list with the entries
 * parsed by LoadFromStream. The helper methods find an entry by Id and a DataItem by PropName and
 * change the list in memory only, so the changes reach the database only when Save or SaveId
 * writes the serialized archive back over the row's column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using IocToolbox;
using KonvBririZaToolbox.BrReader;

namespace KonvBririZaToolbox.ForretningsgangStatus
{
    /// <summary>
    /// The class is itself the list of archive entries, so Clear, Add and the LINQ lookups below
    /// work directly on the loaded folders.
    /// </summary>
    public class ForretningsgangStatus : List<TuObjektMappe>

    {
        /// <summary>
        /// Factory source for every connection opened by the load and save methods; it is filled by
        /// whichever constructor ran.
        /// </summary>
        private readonly IoC _ioccontainer;
        /// <summary>
        /// Row key used by the private LoadById and by Save; LoadByTableNameRecordId sets it to -1
        /// when no row matches.
        /// </summary>
        public int ForrStatId { get; set; }
        public int ForretningsGang { get; set; }
        public int RecordId { get; set; }
        public int AktFaseNr { get; set; }
        public int ForrDefId { get; set; }
        public string BrugerOprettet { get; set;}
        public string TabelNavn { get; set; }
        public string BrugerRettet { get; set; }
        public string BrugerAfsluttet { get; set; }
        public string BrugerAnnulleret { get; set; }
        public string Medarbejder { get; set; }
        public string Afgraensning { get; set; }
        public DateTime DatoOprettet { get; set; }
        public DateTime DatoRettet { get; set; }
        public DateTime DatoAfsluttet { get; set; }
        public DateTime DatoAnnulleret { get; set; }
        public Stream ForrStatArkiv { get; set; }


        /// <summary>
        /// With integrated set to true, user and psw are not used and the connection string asks
        /// for integrated security instead.
        /// </summary>
        public ForretningsgangStatus(string server, string database, string user, string psw,
            bool integrated = false)
        {
            _ioccontainer = IocHandler.Instance.GetIoC("DB");
            _ioccontainer.Register<System.Data.SqlClient.SqlConnection>(b =>
            {
                string connectionString;

                if (integrated)
                    connectionString = "Persist Security Info=False;Integrated Security=True;Initial Catalog=" + database + ";Data Source=" + server;
                else
                    connectionString = "Persist Security Info=False;User ID=" + user + ";Password=" + psw + ";Initial Catalog=" + database + ";Data Source=" + server;


                return new System.Data.SqlClient.SqlConnection(connectionString);
            }, false);
        }

        /// <summary>
        /// The given connection string is used exactly as passed for every connection the factory
        /// creates.
        /// </summary>
        public ForretningsgangStatus(string connectionString)
        {
            _ioccontainer = IocHandler.Instance.GetIoC("DB");
            _ioccontainer.Register<System.Data.SqlClient.SqlConnection>(_ => new System.Data.SqlClient.SqlConnection(connectionString), false);
        }

        public void LoadById(int forrStatId)
        {
            ForrStatId = forrStatId;
            LoadById();
        }



        /// <summary>
        /// ForrStatId is reset to -1 first, so a lookup that finds no row leaves no id from an
        /// earlier load behind.
        /// </summary>
        public void LoadByTableNameRecordId(string tableName, int recordId, int forretningsgang)
        {
            ForrStatId = -1;
         
            using (var connection = _ioccontainer.Create<System.Data.SqlClient.SqlConnection>())
            {
                using (var command = connection.CreateCommand())
                {
                    command.Parameters.AddWithValue("TabelNavn", (object)tableName ?? DBNull.Value);
                    command.Parameters.AddWithValue("RecordId", recordId);
                    command.Parameters.AddWithValue("Forretningsgang", forretningsgang);
                    command.CommandText = "select Forrstatid from forrstat (NOLOCK) where TabelNavn = @TabelNavn and recordid = @RecordId and Forretningsgang = @Forretningsgang";
                    connection.Open();
                    var reader = command.ExecuteReader();
                    // Only the first matching row is read; if several rows match, which one comes
                    // first is not fixed by the query.
                    if (reader.Read())
                    {
                        ForrStatId = reader.GetInt32(0);
                    }
                }
            }

            // Loading runs only for a positive id, so a missing row, or a stored id of 0, leaves
            // the list as it was.
            if(ForrStatId > 0)
                LoadById();
        }

        /// <summary>
        /// Reads the archive blob together with forrdefid and recordid for the current ForrStatId;
        /// if no row exists it returns before Clear, so the current entries stay in place.
        /// </summary>
        private void LoadById()
        {
            using (var connection = _ioccontainer.Create<System.Data.SqlClient.SqlConnection>())
            {
                using (var command = connection.CreateCommand())
                {
                    command.Parameters.AddWithValue("ForrStatId", ForrStatId);
                    command.CommandText = "SELECT ForrStatArkiv, forrdefid, recordid FROM ForrStat (NOLOCK) WHERE ForrStatId = @ForrStatId";

                    connection.Open();
                    try
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            if (!reader.Read())
                            {
                                return;
                            }

                            ForrDefId = reader.GetInt32(1);
                            RecordId = reader.GetInt32(2);

                            // Clear runs only after a row is found, so loading replaces the old
                            // entries instead of appending to them.
                            Clear();
                            LoadFromStream(reader.GetStream(0));
                        }
                    }
                    finally { connection.Close(); }
                }
            }

        }

        /// <summary>
        /// Called directly, this method appends to the existing entries without clearing them, and
        /// an empty stream returns with nothing added and no signature check.
        /// </summary>
        public void LoadFromStream(Stream arkivStream)
        {
            if (arkivStream.Length == 0)
            {
                return;
            }

            arkivStream.Position = 0;

            // The stream must begin with one of the two accepted signature integers; any other
            // value throws before any entry is read.
            int signature = ValdafenDelphiSysStream.StreamReadInteger(arkivStream);
            if (signature != ValdafenDelphiSysArkiv.ArkivSignature1 &&
                signature != ValdafenDelphiSysArkiv.ArkivSignature2)
                throw new Exception(ValdafenDelphiSysArkiv.Constants.SIkkeEnArkivStream);

            // Each pass reads one entry in the order type integer, Id string, Caption string, byte
            // length, data bytes; this is the same order SaveToStream writes.
            while (arkivStream.Position < arkivStream.Length)
            {
                TuObjektMappe objMap = new TuObjektMappe
                {
                    ObjektType =
                        (ObjektTyper) ValdafenDelphiSysStream.StreamReadInteger(arkivStream),
                    Id = ValdafenDelphiSysStream.StreamReadStr(arkivStream),
                    Caption = ValdafenDelphiSysStream.StreamReadStr(arkivStream)
                };


                // The length is compared with the whole stream length, not with the bytes left;
                // for example, a length of 150 in a 100-byte stream throws an IOException that
                // quotes 150 and 100.
                int length = ValdafenDelphiSysStream.StreamReadInteger(arkivStream);
                if (length > arkivStream.Length)
                    throw new IOException(string.Format(
                        ValdafenDelphiSysArkiv.Constants.SSkulleLaeseMenArkivStreamSizeErK,
                        length, arkivStream.Length));
                objMap.ObjektStream = new MemoryStream();
                if (length > 0)
                {
                    byte[] b = new byte[length];
                    arkivStream.Read(b, 0, length);
                    objMap.ObjektStream.Write(b, 0, length);
                }
                // The entry stream is rewound so that StreamReadFullStr reads the data from its
                // first byte.
                objMap.ObjektStream.Position = 0;

                objMap.Data = ValdafenDelphiSysStream.StreamReadFullStr(objMap.ObjektStream); 
                Add(objMap);


            }
        }




        /// <summary>
        /// Writes the current entries into the row with the given id rather than into the one they
        /// were loaded from.
        /// </summary>
        public void SaveId(int id)
        {
            ForrStatId = id;
            Save();
        }

        /// <summary>
        /// Only updates an existing row; if no row has this ForrStatId, the statement changes
        /// nothing and the result is not checked.
        /// </summary>
        public void Save()
        {
            Stream arkivStream = this.SaveToStream();
            // SaveToStream leaves the position at the end, so it is rewound before the bytes are
            // copied into the buffer.
            arkivStream.Position = 0;
            byte[] buffer = DelphiStreamUtil.ReadFully(arkivStream, arkivStream.Length);

            String sqlstr = String.Format("update ForrStat set ForrStatArkiv = @bytes where ForrStatID = {0}", ForrStatId);
            // The parameter size is set to the exact byte count of the serialized archive.
            System.Data.SqlClient.SqlParameter param = new System.Data.SqlClient.SqlParameter("@bytes", System.Data.SqlDbType.VarBinary)
            {
                Direction = ParameterDirection.Input,
                Size = buffer.Length,
                Value = buffer
            };

            using (var fisDbconnection = _ioccontainer.Create<System.Data.SqlClient.SqlConnection>())
            {
                using (var sqlCommand = new System.Data.SqlClient.SqlCommand(sqlstr, fisDbconnection))
                {
                    fisDbconnection.Open();
                    sqlCommand.Parameters.Add(param);
                    sqlCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Always writes ArkivSignature1, so an archive that was loaded with the second signature
        /// is saved with the first one.
        /// </summary>
        public Stream SaveToStream()
        {
            Stream arkivStream = new MemoryStream();
            arkivStream.SetLength(0);
            ValdafenDelphiSysStream.StreamWriteInteger(arkivStream, Convert.ToInt32(ValdafenDelphiSysArkiv.ArkivSignature1));
            foreach (TuObjektMappe objMap in this)
            {
                ValdafenDelphiSysStream.StreamWriteInteger(arkivStream, Convert.ToInt32(objMap.ObjektType));
                ValdafenDelphiSysStream.StreamWriteStr(arkivStream, objMap.Id);
                ValdafenDelphiSysStream.StreamWriteStr(arkivStream, objMap.Caption);
                // Each entry's bytes come from CreateStreamData, which is built from the entry's
                // current state, not from the ObjektStream that was read on load.
                var dataStream = objMap.CreateStreamData();
                ValdafenDelphiSysStream.StreamWriteInteger(arkivStream,
                    Convert.ToInt32(dataStream.Length));
                if (dataStream.Length > 0)
                {
                    dataStream.Position = 0;
                    // The second argument of CopyTo is a buffer size, so starting from position 0
                    // the whole data stream is appended.
                    dataStream.CopyTo(arkivStream, Convert.ToInt32(dataStream.Length));
                }
            }

            return arkivStream;
        }


        /// <summary>
        /// Uses the first folder with an equal Id and the first item with an equal PropName, and
        /// returns null if the folder, its list or the item is missing.
        /// </summary>
        public DataItem GetProperty(string mappeId, string property)
        {
            var mappe = this.FirstOrDefault(d => d.Id.Equals(mappeId));
            if(mappe?.ForrStatDataList != null)
            {
                var list = mappe.ForrStatDataList;
                var prop = list.FirstOrDefault(i => i.PropName.Equals(property));
                if(prop != null)
                    return prop;
            }
            return null;
        }

        /// <summary>
        /// Returns true when the item was found and given to SetValueFromType, and false if the
        /// folder, its list or the item is missing.
        /// </summary>
        public bool ChangeValue(string mappeId, string property, string value)
        {
            var mappe = this.FirstOrDefault(d => d.Id.Equals(mappeId));
            if(mappe?.ForrStatDataList != null)
            {
                var list = mappe.ForrStatDataList;
                var prop = list.FirstOrDefault(i => i.PropName.Equals(property));
                if(prop != null)
                {
                    prop.SetValueFromType(value);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same lookup, but the value goes through GetValueFromTypeUi with toType cast to a byte.
        /// </summary>
        public bool ChangeValue(string mappeId, string property, string value, Brconsts toType)
        {
            var mappe = this.FirstOrDefault(d => d.Id.Equals(mappeId));
            if(mappe?.ForrStatDataList != null)
            {
                var list = mappe.ForrStatDataList;
                var prop = list.FirstOrDefault(i => i.PropName.Equals(property));
                if(prop != null)
                {
                    prop.GetValueFromTypeUi((byte)toType, value);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does nothing if no folder with this Id has a list, and does not check PropName for
        /// duplicates, so a repeated name is hidden from the lookups that take the first match.
        /// </summary>
        public void AddValue(string mappeId, DataItem property)
        {
            var mappe = this.FirstOrDefault(d => d.Id.Equals(mappeId));
            if(mappe?.ForrStatDataList != null)
            {
                var list = mappe.ForrStatDataList;
                list.Add(property);
            }
        }

        /// <summary>
        /// Removes only the first item with this PropName; later items with the same name stay in
        /// the list.
        /// </summary>
        public void RemoveValue(string mappeId, string property)
        {
            var mappe = this.FirstOrDefault(d => d.Id.Equals(mappeId));
            if(mappe?.ForrStatDataList != null)
            {
                var list = mappe.ForrStatDataList;
                var prop = list.FirstOrDefault(i => i.PropName.Equals(property));
                if(prop != null)
                {
                    list.Remove(prop);
                }
            }
        }


    }
}
