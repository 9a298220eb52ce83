/*
 * Reads a customer number and a service number out of a binary parameter blob in a SQL Server
 * table, then uses them to check a license string. FindServiceDetaljer and
 * FindServiceDetaljerAsync query the blob through the shared, lazily created DbConnection.
 * UnPackServiceDetaljer then walks the blob with the length-prefixed stream readers. The
 * validators pass both values plus a fixed product code to KeyValidator.EnCryptString and compare
 * the result with the supplied string. The finders close the connection only when they opened it,
 * so a caller can keep it open across several calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using KeyFileValidator;

namespace TalroZa.Db
{
    public class ValdafenLicenseDatabase
    {
        public ValdafenLicenseDatabase(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Connection to License/Service database
        /// </summary>
        /// <value>A SqlConnection</value>
        private SqlConnection _dbConnection;

        public string ConnectionString { get; set; }

        public SqlConnection DbConnection
        {
            get
            {
                // The connection is created on first access and then reused, so setting
                // ConnectionString afterwards does not change an already created connection.
                return _dbConnection ?? (_dbConnection = new SqlConnection(ConnectionString));
            }
        }

        private static short StreamReadInteger16(Stream aStream)
        {
            short lValue = 0;
            // Marshal.SizeOf(short) is 2, so two bytes are read and BitConverter decodes them in
            // the machine's byte order.
            byte[] lReadBuff = new byte[Marshal.SizeOf(lValue)];
            aStream.Read(lReadBuff, 0, Marshal.SizeOf(lValue));
            return BitConverter.ToInt16(lReadBuff, 0);
        }

        /// <summary>
        /// Read a string from a stream
        /// </summary>
        /// <param name="aStream">inputstream</param>
        /// <returns>read string</returns>
        public static string StreamReadStr16(Stream aStream)
        {
            byte[] lReadBuff = null;
            // The 16-bit prefix gives the byte count of the string: a negative value makes
            // Array.Resize throw, and zero yields an empty string.
            var lStrLen = StreamReadInteger16(aStream);
            Array.Resize(ref lReadBuff, lStrLen);
            aStream.Read(lReadBuff, 0, lStrLen);
            // Decodes with code page 1252, one byte per character, whereas StreamReadStr32 decodes
            // UTF-8.
            return Encoding.GetEncoding(1252).GetString(lReadBuff);
        }

        private static int StreamReadInteger32(Stream aStream)
        {
            int lValue = 0;
            byte[] lReadBuff = new byte[Marshal.SizeOf(lValue)];
            aStream.Read(lReadBuff, 0, Marshal.SizeOf(lValue));
            return BitConverter.ToInt32(lReadBuff, 0);
        }

        public static string StreamReadStr32(Stream aStream)
        {
            byte[] lReadBuff = null;
            var lStrLen = StreamReadInteger32(aStream);
            // A zero or negative length prefix returns an empty string without reading any further
            // bytes.
            if (lStrLen <= 0) return "";
            Array.Resize(ref lReadBuff, lStrLen);
            aStream.Read(lReadBuff, 0, lStrLen);
            return Encoding.UTF8.GetString(lReadBuff);
        }

        internal static void GotoStart(Stream aStream)
        {
            // Moves forward 8 bytes from the current position, the same width as two 32-bit
            // integers; the stream must support seeking.
            aStream.Seek(8, SeekOrigin.Current);
        }

        private ServiceDetaljer UnPackServiceDetaljer(SqlDataReader rdr)
        {
            ServiceDetaljer lResult = null;
            // A NULL Paramdata value yields null, which callers treat as no service details found.
            if (!Convert.IsDBNull(rdr.GetValue(0)))
            {
                var aStream = rdr.GetStream(0);
                // The blob is assumed to begin with two Int32 values and two length-prefixed UTF-8
                // strings before the string holding the details; these are read only to advance
                // the stream.
                StreamReadInteger32(aStream); // dummy
                StreamReadInteger32(aStream); // dummy
                StreamReadStr32(aStream);   // dummy
                StreamReadStr32(aStream);   // dummy
                var str = StreamReadStr32(aStream);
                str = str.Replace("\0", "");
                // The customer number runs from the second character up to the first CRLF, e.g.
                // "#12345\r\n..." gives "12345". If there is no CRLF, the length becomes -2 and
                // Substring throws.
                var lDebStr = str.Substring(1, str.IndexOf("\r\n") - 1);
                var idx = str.IndexOf("Caption=Servicenr.");
                // The search for "System\r\n" starts only at the caption; adding 9 skips those 8
                // characters plus one more, and the service number is the text up to the next
                // CRLF.
                str = str.Substring(str.IndexOf("System\r\n", idx) + 9);
                var lServStr = str.Substring(0, str.IndexOf("\r\n"));

                lResult = new ServiceDetaljer()
                {
                    Debitor = lDebStr,
                    ServiceNr = lServStr
                };
            }

            return lResult;
        }

        /// <summary>
        /// The flag is ignored and the call forwards to the parameterless overload.
        /// </summary>
        [Obsolete("Exists only for backward compability")]
        public async Task<ServiceDetaljer> FindServiceDetaljerAsync(bool validatestep)
        {
            return await FindServiceDetaljerAsync();
        }

        public async Task<ServiceDetaljer> FindServiceDetaljerAsync()
        {
            const string Sql = "\tselect Paramdata from sysparam (NOLOCK) where ParamNr = 5";
            ServiceDetaljer Data = null;
            // This is captured before opening, so the finally block closes the connection only if
            // this method opened it.
            var doclose = DbConnection.State != ConnectionState.Open;

            if (DbConnection.State != ConnectionState.Open) await DbConnection.OpenAsync();

            try
            {

                using (var rdr = await new SqlCommand(Sql, DbConnection).ExecuteReaderAsync())
                {
                    // Only the first row is used; if there is no row, the result stays null.
                    if (await rdr.ReadAsync())
                        Data = UnPackServiceDetaljer(rdr);
                }

            }
            finally
            {
                if (doclose)
                    await Task.Run(() => DbConnection.Close());
            }

            return Data;
        }

        /// <summary>
        /// The flag is ignored and the call forwards to the parameterless overload.
        /// </summary>
        [Obsolete("Exists only for backward compability")]
        public ServiceDetaljer FindServiceDetaljer(bool validatesp)
        {
            return FindServiceDetaljer();
        }

        public ServiceDetaljer FindServiceDetaljer()
        {
            const string Sql = "\tselect Paramdata from sysparam (NOLOCK) where ParamNr = 5";
            ServiceDetaljer resultat = null;
            bool doclose = DbConnection.State != ConnectionState.Open;

            if (DbConnection.State != ConnectionState.Open)
                DbConnection.Open();

            try
            {
                using (var rdr = new SqlCommand(Sql, DbConnection).ExecuteReader())
                {
                    if (rdr.Read())
                        resultat = UnPackServiceDetaljer(rdr);
                }
            }
            finally
            {
                if (doclose)
                    DbConnection.Close();
            }

            return resultat;
        }

        /// <summary>Validate license info</summary>
        /// <param name="encrypted">
        /// Encrypted string from module, Databasenavn.PKlicense or .skip file
        /// </param>
        /// <returns>Is this a valid database connection?</returns>
        public async Task<bool> ValidateModuleInfoAsync(string encrypted)
        {
            // The fixed product code is the third input to EnCryptString; the synchronous
            // ValidateModuleInfo uses the same literal inline.
            const string ProductKey = "42001";
            var valid = false;

            /* Find customer info from database */
            var LServiceDetaljer = await FindServiceDetaljerAsync();
            if (LServiceDetaljer != null)
            {
                /* Validate collected info */
                var EnCrSt = KeyValidator.EnCryptString(
                  new string[3] { LServiceDetaljer.Debitor, LServiceDetaljer.ServiceNr, ProductKey });
                // string.Equals is ordinal and case-sensitive, and a null argument gives false.
                valid = EnCrSt.Equals(encrypted);
            }

            return valid;
        }

        /// <summary>
        /// This opens the connection unconditionally, so an already open connection makes
        /// SqlConnection.Open throw. FindServiceDetaljer then sees the connection open and leaves
        /// closing to the finally block here.
        /// </summary>
        public bool ValidateModuleInfo(string encrypted)
        {
            bool valid = false;

            /* Find customer info from database */
            DbConnection.Open();

            try
            {
                var LServiceDetaljer = FindServiceDetaljer();
                if (LServiceDetaljer != null)
                {
                    /* Validate collected info */
                    valid = (KeyValidator.EnCryptString(
                      new string[] { LServiceDetaljer.Debitor, LServiceDetaljer.ServiceNr, "42001" }).Equals(encrypted));
                }
            }
            finally
            {
                DbConnection.Close();
            }

            return valid;
        }
    }
}
