using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Kode;
using SqlServer;
using Xunit;

namespace KonvBririZaToolbox.Tests
{
    /// <summary>
    /// BririZaDatabase, Numrator and Koder against the SQL Server stand-in (stubs/SqlServer) with
    /// the host ERP schema it creates.
    /// </summary>
    public class BririZaDatabaseTests : IDisposable
    {
        /// <summary>
        /// Starts a separate server for each test instance, so schema changes such as the dropped
        /// table in one test cannot reach another test.
        /// </summary>
        private readonly SqlServerStandIn _server = SqlServerStandIn.Start();

        public BririZaDatabaseTests()
        {
            // Row 1 leaves BelobVal and AfstemtDen NULL while row 2 fills them, so the tests can
            // check nullable reads. The Kode rows mix the case of the table name and use NULL, 0
            // and 1 for Synlig.
            Execute(@"insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob, BelobVal, AfstemtDen)
                      values (1, 10, '5810', '2024-03-05 09:07:03', 'Husleje', 1250.50, NULL, NULL),
                             (2, 10, '5810', '2024-03-06', 'El', -310.75, -41.66, '2024-04-01')
                      insert into Kode (KodeId, KodeTabel, KodeTabelGruppe, KodeTekst, Synlig)
                      values (1, 'NOTETYPE', NULL, 'Rapport', NULL), (2, 'FUNKTION', 3, 'Ansvarlig', 0), (3, 'NoteType', 1, 'Bilag', 1)");
        }

        public void Dispose() => _server.Dispose();

        private void Execute(string sql)
        {
            // Each call opens a new connection from the server's connection string, so no
            // connection is shared between statements.
            BririZaDatabase.DoExecute(new SqlConnection(_server.ConnectionString), sql, true);
        }

        private SqlConnection Connection() => new SqlConnection(_server.ConnectionString);

        [Fact]
        public void DoSql_GivesTheFirstColumnOfTheFirstRow()
        {
            // Expects the value of the first column of the first row, and the default value 0 when
            // the query returns no row.
            Assert.Equal(2, BririZaDatabase.DoSql<int>(Connection(), "select count(*) from FinPos (NOLOCK) where Art = '5810'"));
            // Row 2 has the later date, 2024-03-06, so it comes first in descending order.
            Assert.Equal("El", BririZaDatabase.DoSql<string>(Connection(), "select top 1 Tekst from FinPos order by BogforingsDato desc"));
            Assert.Equal(0, BririZaDatabase.DoSql<int>(Connection(), "select FinPosId from FinPos where FinPosId = 99"));
        }

        [Fact]
        public void Exists_TellsWhetherTheQueryHasRows()
        {
            Assert.True(BririZaDatabase.Exists(Connection(), "select * from FinPos where Tekst = 'HUSLEJE'"));
            Assert.False(BririZaDatabase.Exists(Connection(), "select * from FinPos where Belob > 5000"));
        }

        [Fact]
        public void GetData_ReadsTypedColumnsWithSafeGet()
        {
            var rows = BririZaDatabase.GetData(Connection(), "select FinPosId, Belob, BogforingsDato, BelobVal, AfstemtDen, cast(case when Belob > 0 then 1 else 0 end as bit) Indtaegt from FinPos order by FinPosId",
                r => new
                {
                    Id = r.SafeGet<int>("FinPosId"),
                    Belob = r.SafeGet<decimal>("Belob"),
                    Dato = r.SafeGet<DateTime>("BogforingsDato"),
                    BelobVal = r.SafeGet<decimal?>("BelobVal"),
                    AfstemtDen = r.SafeGet<DateTime?>("AfstemtDen"),
                    Indtaegt = r.SafeGet<bool>("Indtaegt")
                }, true);

            Assert.Equal(2, rows.Count);
            Assert.Equal(1, rows[0].Id);
            Assert.Equal(1250.50m, rows[0].Belob);
            Assert.Equal(new DateTime(2024, 3, 5, 9, 7, 3), rows[0].Dato);
            Assert.Null(rows[0].BelobVal);
            Assert.Null(rows[0].AfstemtDen);
            Assert.True(rows[0].Indtaegt);
            Assert.Equal(-41.66m, rows[1].BelobVal);
            Assert.Equal(new DateTime(2024, 4, 1), rows[1].AfstemtDen);
            Assert.False(rows[1].Indtaegt);
            // Fixes the conversion of the integer date 45352 to 1 March 2024.
            Assert.Equal(new DateTime(2024, 3, 1), BririZaDatabase.GetDatetimeValueFromInt(45352));
        }

        [Fact]
        public void LedgerBalances_OfAFailingQuery_ThrowInsteadOfGivingZero()
        {
            // Removes a table that the balance queries need, which makes both of them fail on the
            // server.
            Execute("drop table FinKtoPlanArter");

            // A failed query must raise SqlException instead of returning a balance of zero.
            Assert.Throws<SqlException>(() => Finans.FinansCalc.FetchPrimoSaldo(_server.ConnectionString, 10, "5810", new DateTime(2024, 3, 1)));
            Assert.Throws<SqlException>(() => Finans.FinansCalc.FetchUltimoSaldo(_server.ConnectionString, 10, "5810", new DateTime(2024, 3, 1), new DateTime(2024, 3, 31)));
        }

        [Fact]
        public void GetDataTable_LoadsTypedColumns_AndGivesNullWhenTheQueryFails()
        {
            var db = new BririZaDatabase(false) { Connectionstring = _server.ConnectionString };

            DataTable table = db.GetDataTable("select Art, count(*) Antal, sum(Belob) Saldo from FinPos group by Art");

            Assert.Equal(1, table.Rows.Count);
            Assert.Equal(2, Assert.IsType<int>(table.Rows[0]["Antal"]));
            // The sum is 1250.50 + (-310.75) = 939.75, and it must load as a decimal.
            Assert.Equal(939.75m, Assert.IsType<decimal>(table.Rows[0]["Saldo"]));
            // The table FinPosser does not exist, so this query fails and GetDataTable must return
            // null instead of throwing.
            Assert.Null(db.GetDataTable("select * from FinPosser"));
        }

        [Fact]
        public void Numrator_HandsOutConsecutiveNumbersPerTable()
        {
            var numrator = new Numrator.Numrator(_server.ConnectionString);

            Assert.Equal(1, numrator.GetNextId("Kladdelin"));
            // Table names are matched without regard to case, so this continues the Kladdelin
            // counter. Each table has its own sequence, so Note starts at 1.
            Assert.Equal(2, numrator.GetNextId("KLADDELIN"));
            Assert.Equal(1, numrator.GetNextId("Note"));
            Assert.Equal(3, numrator.GetNextId("Kladdelin"));
        }

        [Fact]
        public void Koder_LoadsTheCodesOfATable()
        {
            var koder = new Koder(_server.ConnectionString);

            var noteTyper = koder.GetKoderByKodeTabel("NOTETYPE");

            // 'NOTETYPE' also matches row 3's 'NoteType', and the results come back in KodeId
            // order.
            Assert.Equal(new[] { 1, 3 }, noteTyper.Select(k => k.KodeId));
            Assert.True(noteTyper[0].Synlig);
            // Row 1 stores NULL for both columns, which loads as Synlig true and group 0.
            Assert.Equal(0, noteTyper[0].KodeTabelGruppe);
            Assert.False(koder.GetKoderByKodeId(2).Synlig);
            Assert.Equal("Bilag", koder.GetKoderByKodeTabelAndGruppe("notetype", 1).Single().KodeTekst);
        }

        [Fact]
        public void DoExecute_FailingStatementThrowsSqlException()
        {
            var ex = Assert.Throws<SqlException>(() => Execute("update FinPos set Belob = 1 where Ukendt = 2"));

            // Error 207 is SQL Server's error for an invalid column name.
            Assert.Equal(207, ex.Number);
            // Reuses FinPosId 1 from the seed rows, and this insert must also throw.
            Assert.Throws<SqlException>(() => Execute("insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato) values (1, 10, '5810', '2024-01-01')"));
        }
    }
}
