using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using SqlServer;
using TalroZa.Db;
using Xunit;

namespace TalroZa.Tests
{
    /// <summary>
    /// Reads the licence details from the SQL Server stand-in, started in-process on a free port of 127.0.0.1.
    /// </summary>
    public class ValdafenLicenseDatabaseTests : IDisposable
    {
        private readonly SqlServerStandIn _server = SqlServerStandIn.Start();

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// sysparam's Paramdata in its stored layout: two integers, two skipped texts and the settings
        /// text, each text an integer length and its UTF-8 bytes.
        /// </summary>
        private static byte[] Paramdata(string settings)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(1);
            writer.Write(2);
            foreach (var text in new[] { "a", "b", settings })
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                writer.Write(bytes.Length);
                writer.Write(bytes);
            }
            return stream.ToArray();
        }

        [Fact]
        public void FindServiceDetaljer_ReadsDebitorAndServiceNrOfSysparamRow5()
        {
            var database = new ValdafenLicenseDatabase(_server.ConnectionString);
            Assert.Null(database.FindServiceDetaljer());

            using (var connection = new SqlConnection(_server.ConnectionString))
            {
                connection.Open();
                var insert = new SqlCommand("insert into sysparam (ParamNr, Paramdata) values (@ParamNr, @Paramdata)", connection);
                insert.Parameters.AddWithValue("@ParamNr", 5);
                insert.Parameters.AddWithValue("@Paramdata",
                    Paramdata("XDEB12345\r\nNavn=Boligselskabet\r\nCaption=Servicenr.\r\nSystem\r\n=1234\r\n"));
                insert.ExecuteNonQuery();
            }

            var details = database.FindServiceDetaljer();

            Assert.Equal("DEB12345", details.Debitor);
            Assert.Equal("1234", details.ServiceNr);
            // The module key check stays closed: no key matches
            Assert.False(database.ValidateModuleInfo("ukendt nøgle"));
        }
    }
}
