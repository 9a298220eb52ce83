// Stand-in for SQL Server (stubs/SqlServer): the console start.
//   mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe --port 14330 --db bankafstemning.db
using System;
using System.Threading;

namespace SqlServer {
    public static class Program {
        public static int Main(string[] args) {
            int port = 1433;
            string db = "sqlserver-standin.db";
            for (int i = 0; i + 1 < args.Length; i += 2) {
                switch (args[i]) {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--db": db = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("Usage: SqlServer.exe [--port N] [--db FILE]");
                        return 1;
                }
            }
            var server = SqlServerStandIn.Start(System.IO.Path.GetFullPath(db), port);
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + server.Port + " with data in " + server.DatabaseFile);
            Console.WriteLine("Connection string: " + server.ConnectionString);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
