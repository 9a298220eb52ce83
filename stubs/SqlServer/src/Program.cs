// Stand-in for SQL Server (stubs/SqlServer): the console start.
//   mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe --port 14330 --db bankafstemning.db [--init stubs/SqlServer/data/Tester.sql]
// --init runs the T-SQL of a file on each start (the data a tester needs; see the README).
using System;
using System.Threading;

namespace SqlServer {
    public static class Program {
        public static int Main(string[] args) {
            int port = 1433;
            string db = "sqlserver-standin.db";
            string init = null;
            for (int i = 0; i + 1 < args.Length; i += 2) {
                switch (args[i]) {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--db": db = args[i + 1]; break;
                    case "--init": init = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("Usage: SqlServer.exe [--port N] [--db FILE] [--init FILE.sql]");
                        return 1;
                }
            }
            var server = SqlServerStandIn.Start(System.IO.Path.GetFullPath(db), port);
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + server.Port + " with data in " + server.DatabaseFile);
            Console.WriteLine("Connection string: " + server.ConnectionString);
            if (init != null) {
                using (var connection = new System.Data.SqlClient.SqlConnection(server.ConnectionString)) {
                    connection.Open();
                    new System.Data.SqlClient.SqlCommand(System.IO.File.ReadAllText(init), connection).ExecuteNonQuery();
                }
                Console.WriteLine("Ran " + init);
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
