// Stand-in for SQL Server (stubs/SqlServer): one client connection. It reads TDS messages
// (pre-login, LOGIN7, SQL batch, RPC, bulk load, attention) and answers them; the statements run
// in an engine Session of their own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using SqlServer.Engine;

namespace SqlServer.Tds {
    public sealed class TdsConnection {
        const byte PktSqlBatch = 1, PktRpc = 3, PktReply = 4, PktAttention = 6, PktBulk = 7, PktTransaction = 14, PktLogin = 16, PktPrelogin = 18;

        readonly TcpClient _client;
        readonly Stream _stream;
        readonly Func<Database> _database;
        Session _session;
        string _dbName, _user, _app, _host;
        int _packetSize = 4096;

        /// <summary>database gives the server's current database; after a reset, the next request
        /// of a pooled connection runs in a new session on the new database.</summary>
        public TdsConnection(TcpClient client, Func<Database> database) {
            _client = client;
            _stream = client.GetStream();
            _database = database;
        }

        public void Run() {
            try {
                while (true) {
                    byte type;
                    byte status;
                    byte[] payload = ReadMessage(out type, out status);
                    if (payload == null) break;
                    if ((status & 0x08) != 0 || (status & 0x10) != 0) {
                        _session?.Reset();
                    }
                    Handle(type, payload);
                }
            } catch (IOException) {
            } catch (ObjectDisposedException) {
            } finally {
                _session?.Close();
                _client.Close();
            }
        }

        byte[] ReadMessage(out byte type, out byte status) {
            var ms = new MemoryStream();
            type = 0;
            status = 0;
            var header = new byte[8];
            while (true) {
                if (!ReadExactly(header, 8)) return null;
                type = header[0];
                status |= header[1];
                int length = (header[2] << 8) | header[3];
                var body = new byte[length - 8];
                if (!ReadExactly(body, body.Length)) return null;
                ms.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) break;
            }
            return ms.ToArray();
        }

        bool ReadExactly(byte[] buf, int count) {
            int read = 0;
            while (read < count) {
                int n = _stream.Read(buf, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        void Send(byte[] data) {
            int max = _packetSize - 8;
            int offset = 0;
            byte packetId = 1;
            do {
                int chunk = Math.Min(max, data.Length - offset);
                bool last = offset + chunk >= data.Length;
                var packet = new byte[chunk + 8];
                packet[0] = PktReply;
                packet[1] = last ? (byte)1 : (byte)0;
                packet[2] = (byte)((chunk + 8) >> 8);
                packet[3] = (byte)(chunk + 8);
                packet[4] = 0;
                packet[5] = 51;
                packet[6] = packetId++;
                Buffer.BlockCopy(data, offset, packet, 8, chunk);
                _stream.Write(packet, 0, packet.Length);
                offset += chunk;
            } while (offset < data.Length);
            _stream.Flush();
        }

        void Handle(byte type, byte[] payload) {
            switch (type) {
                case PktPrelogin:
                    Send(Prelogin());
                    return;
                case PktLogin:
                    Login(payload);
                    return;
                case PktAttention: {
                    var w = new TdsWriter();
                    w.DoneToken(TdsWriter.DoneAttn, 0, 0);
                    Send(w.ToArray());
                    return;
                }
            }
            var writer = new TdsWriter();
            try {
                if (_session == null) throw new TSqlError(18456, "Login failed.");
                if (_session.Db != _database()) {
                    _session.Close();
                    _session = new Session(_database(), _dbName, _user, _app, _host);
                }
                switch (type) {
                    case PktSqlBatch: {
                        var r = new TdsReader(payload);
                        r.SkipAllHeaders();
                        string sql = Encoding.Unicode.GetString(payload, r.Pos, payload.Length - r.Pos);
                        _session.ExecuteBatch(sql, writer);
                        writer.DoneToken(0, 0, 0);
                        break;
                    }
                    case PktRpc:
                        writer.InProc = true;
                        Rpc(payload, writer);
                        writer.DoneToken(0, 0, 0, 0xFE);
                        break;
                    case PktBulk:
                        Bulk(payload, writer);
                        break;
                    case PktTransaction:
                        // Transaction manager requests, which SqlConnection.BeginTransaction and
                        // its commit or rollback send, are refused here. SQL Server runs them.
                        throw TSqlError.NotSupported("transactions begun by the client (SqlConnection.BeginTransaction)");
                    default:
                        throw TSqlError.NotSupported("the TDS message type " + type);
                }
            } catch (Exception ex) {
                var error = ex as TSqlError ?? new TSqlError(50000, ex.Message);
                writer.Message(true, error.Number, error.State, error.Class, error.Message, error.Procedure, Math.Max(1, error.LineNumber));
                writer.DoneToken(TdsWriter.DoneError, 0, 0, type == PktRpc ? (byte)0xFE : (byte)0xFD);
            }
            Send(writer.ToArray());
        }

        /// <summary>
        /// Prelogin always answers that encryption is not supported and MARS is off, whatever the
        /// client asks. SQL Server can negotiate TLS and MARS, so a client that requires encryption
        /// cannot connect here.
        /// </summary>
        static byte[] Prelogin() {
            // VERSION, ENCRYPTION (not supported), INSTOPT (empty), THREADID, MARS (off)
            var options = new List<(byte token, byte[] data)> {
                (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }),
                (1, new byte[] { 2 }),
                (2, new byte[] { 0 }),
                (3, new byte[0]),
                (4, new byte[] { 0 })
            };
            var ms = new MemoryStream();
            int offset = options.Count * 5 + 1;
            foreach (var (token, data) in options) {
                ms.WriteByte(token);
                ms.WriteByte((byte)(offset >> 8));
                ms.WriteByte((byte)offset);
                ms.WriteByte((byte)(data.Length >> 8));
                ms.WriteByte((byte)data.Length);
                offset += data.Length;
            }
            ms.WriteByte(0xFF);
            foreach (var (_, data) in options) ms.Write(data, 0, data.Length);
            return ms.ToArray();
        }

        /// <summary>
        /// Unlike SQL Server, this never reads the password in LOGIN7, so any SQL login name with
        /// any password gets in. A database name that does not exist is also accepted, where SQL
        /// Server would fail the login.
        /// </summary>
        void Login(byte[] p) {
            var r = new TdsReader(p);
            int requested = BitConverter.ToInt32(p, 8);
            string Field(int at) {
                int offset = BitConverter.ToUInt16(p, at);
                int length = BitConverter.ToUInt16(p, at + 2);
                return length == 0 ? "" : Encoding.Unicode.GetString(p, offset, length * 2);
            }
            string host = Field(36);
            string user = Field(40);
            string app = Field(48);
            string dbName = Field(68);
            var w = new TdsWriter();
            // Integrated (Windows) authentication arrives with an empty user name and is refused
            // here, while SQL Server would negotiate SSPI.
            if (user.Length == 0) {
                w.Message(true, 18456, 1, 14, "Login failed for user ''. The SQL Server stand-in accepts SQL Server logins (User ID and Password) only.", "", 1);
                w.DoneToken(TdsWriter.DoneError, 0, 0);
                Send(w.ToArray());
                return;
            }
            if (dbName.Length == 0) dbName = "master";
            _dbName = dbName;
            _user = user;
            _app = app;
            _host = host;
            _session = new Session(_database(), dbName, user, app, host);
            w.EnvChange(1, dbName, "master");
            w.Message(false, 5701, 2, 0, "Changed database context to '" + dbName + "'.", "", 1);
            w.EnvCollation();
            w.EnvChange(2, "us_english", "");
            int size = requested >= 512 && requested <= 32767 ? requested : 4096;
            w.EnvChange(4, size.ToString(), _packetSize.ToString());
            w.LoginAck();
            w.DoneToken(0, 0, 0);
            Send(w.ToArray());
            _packetSize = size;
        }

        void Rpc(byte[] payload, TdsWriter writer) {
            var r = new TdsReader(payload);
            r.SkipAllHeaders();
            int nameLength = r.UShort();
            string name;
            if (nameLength == 0xFFFF) {
                int procId = r.UShort();
                // Only sp_executesql is known by procedure id. Other system procedure ids that SQL
                // Server accepts, such as those of sp_prepare and sp_execute, fail here.
                switch (procId) {
                    case 10: name = "sp_executesql"; break;
                    default: throw TSqlError.NotSupported("the system procedure with id " + procId);
                }
            } else {
                name = r.Unicode(nameLength);
            }
            r.UShort();
            var parameters = new List<RpcParameter>();
            while (!r.AtEnd) {
                byte next = payload[r.Pos];
                // SQL Server runs several RPC calls sent in one request one after another; here
                // such a request is refused.
                if (next == 0x80 || next == 0xFF || next == 0xFE) {
                    throw TSqlError.NotSupported("several RPC calls in one request");
                }
                string pname = r.BVarChar();
                byte flags = r.Byte();
                TdsTypeInfo ti = r.TypeInfo(false);
                object value = r.Value(ti);
                parameters.Add(new RpcParameter { Name = pname, Type = ti.SqlType, Value = value, Output = (flags & 0x01) != 0 });
            }
            _session.ExecuteRpc(name, parameters, writer);
        }

        void Bulk(byte[] payload, TdsWriter writer) {
            var r = new TdsReader(payload);
            var columns = new List<TdsTypeInfo>();
            var names = new List<string>();
            var rows = new List<object[]>();
            while (!r.AtEnd) {
                byte token = r.Byte();
                if (token == 0x81) {
                    int count = r.UShort();
                    for (int i = 0; i < count; i++) {
                        r.UInt();
                        r.UShort();
                        columns.Add(r.TypeInfo(true));
                        names.Add(r.BVarChar());
                    }
                } else if (token == 0xD1) {
                    var row = new object[columns.Count];
                    for (int i = 0; i < columns.Count; i++) row[i] = r.RowValue(columns[i]);
                    rows.Add(row);
                } else if (token == 0xFD) {
                    break;
                } else {
                    throw TSqlError.NotSupported("the bulk-load token 0x" + token.ToString("X2"));
                }
            }
            long inserted = _session.BulkLoad(names, rows);
            writer.DoneToken(TdsWriter.DoneCount, 0, inserted);
        }
    }
}
