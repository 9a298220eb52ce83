// Stand-in for SQL Server (stubs/SqlServer): an error that goes back to the client as a TDS
// ERROR token, so that SqlClient throws it as a SqlException.
using System;

namespace SqlServer.Engine {
    public class TSqlError : Exception {
        public int Number { get; }
        public byte Class { get; }
        public byte State { get; }
        public int LineNumber { get; set; }
        public string Procedure { get; set; } = "";

        public TSqlError(int number, string message, byte severity = 16, byte state = 1) : base(message) {
            Number = number;
            Class = severity;
            State = state;
        }

        public static TSqlError NotSupported(string what) {
            return new TSqlError(40000, "The SQL Server stand-in does not support " + what + ".");
        }
    }
}
