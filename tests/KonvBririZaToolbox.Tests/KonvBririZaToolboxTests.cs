/*
 * Checks the parameters of the save command that a finance journal line builds, and the SQL
 * literals that ConvertToSqlString produces.
 */
using System;
using System.Data.SqlClient;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Tabeller.Kladde;
using Xunit;

namespace KonvBririZaToolbox.Tests
{
    public class KonvBririZaToolboxTests
    {
        [Fact]
        public void FinansKladdelin_WritesAccountAndSplitsTheAmount()
        {
            // Only the parameters of the command returned by GetSaveSql are inspected; the command
            // is never executed.
            var linie = new FinansGemKladdelin(new SqlConnection(), "Data Source=127.0.0.1")
            {
                KladdeLinId = 7,
                KladdeHovedId = 3,
                FinselskabNr = 10,
                Art = "5810",
                BogforBelob = -250,
                ModKontoStreng = "10-5820"
            };

            var parameters = linie.GetSaveSql().Parameters;

            // The account string is FinselskabNr, a dash and Art: 10 and 5810 give "10-5810".
            Assert.Equal("10-5810", parameters["KontoStreng"].Value);
            Assert.Equal(-250.0, parameters["Belob"].Value);
            // A negative BogforBelob of -250 goes entirely to KreditBelob as 250, leaving
            // DebetBelob at 0.
            Assert.Equal(0.0, parameters["DebetBelob"].Value);
            Assert.Equal(250.0, parameters["KreditBelob"].Value);
            Assert.Equal(1, parameters["ModKontoType"].Value);
            Assert.Equal(7, parameters["KladdeLinId"].Value);
        }

        [Fact]
        public void ConvertToSqlString_AsExtensionGivesSqlLiterals()
        {
            // Date parts are written without zero padding and with one fractional digit, wrapped
            // in convert with style 121.
            Assert.Equal("convert(DateTime, '2024-3-5 9:7:3.0', 121)", new DateTime(2024, 3, 5, 9, 7, 3).ConvertToSqlString());
            // A quote inside the string is doubled, and the whole string is enclosed in single
            // quotes.
            Assert.Equal("'O''Hara'", "O'Hara".ConvertToSqlString());
        }
    }
}
