// Stand-in for SQL Server (stubs/SqlServer): a small server on 127.0.0.1 that speaks TDS to
// System.Data.SqlClient and keeps its data in SQLite. Tests start it in-process with Start();
// the console program (Program.cs) starts it as a process.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SqlServer.Engine;
using SqlServer.Tds;

namespace SqlServer {
    public sealed class SqlServerStandIn : IDisposable {
        readonly TcpListener _listener;
        readonly bool _deleteFile;
        volatile Database _database;
        string _file;

        public int Port { get; }

        public string DatabaseFile => _file;

        /// <summary>A connection string for System.Data.SqlClient: SQL login, no pooling surprises across resets.</summary>
        public string ConnectionString => "Data Source=127.0.0.1," + Port + ";Initial Catalog=BririZa;User ID=sa;Password=standin;Connect Timeout=30";

        SqlServerStandIn(string file, int port, bool deleteFile) {
            _file = file;
            _deleteFile = deleteFile;
            _database = Database.Open(file);
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            var thread = new Thread(Accept) { IsBackground = true, Name = "SqlServerStandIn" };
            thread.Start();
        }

        /// <summary>Starts the stand-in on a free port (port 0) or the given port, with the data in
        /// file; without a file, a new temporary database that Dispose deletes.</summary>
        public static SqlServerStandIn Start(string file = null, int port = 0) {
            bool temp = file == null;
            if (temp) file = Path.Combine(Path.GetTempPath(), "sqlstandin-" + Guid.NewGuid().ToString("N") + ".db");
            return new SqlServerStandIn(file, port, temp);
        }

        /// <summary>Replaces the database by a new one with only the host ERP schema. Each client
        /// connection, pooled ones too, runs its next request in a new session on the new database.</summary>
        public void Reset() {
            string old = _file;
            _file = Path.Combine(Path.GetTempPath(), "sqlstandin-" + Guid.NewGuid().ToString("N") + ".db");
            _database = Database.Open(_file);
            if (_deleteFile) DeleteFiles(old);
        }

        void Accept() {
            while (true) {
                TcpClient client;
                try {
                    client = _listener.AcceptTcpClient();
                } catch (SocketException) {
                    return;
                } catch (ObjectDisposedException) {
                    return;
                }
                client.NoDelay = true;
                var connection = new TdsConnection(client, () => _database);
                new Thread(connection.Run) { IsBackground = true, Name = "SqlServerStandIn client" }.Start();
            }
        }

        public void Dispose() {
            _listener.Stop();
            if (_deleteFile) DeleteFiles(_file);
        }

        static void DeleteFiles(string file) {
            foreach (string f in new[] { file, file + "-wal", file + "-shm" }) {
                try {
                    File.Delete(f);
                } catch (IOException) {
                }
            }
        }
    }
}
