/*
 * Runs DatabaseOpdatering.UpdateDatabase on a database and checks that the stored version
 * satisfies ValidateVersionUtil, that an older stored version calls for an upgrade, and that a
 * second run keeps existing rows and columns.
 */
using System;
using BankAfstemning.Update;
using BankAfstemning.Utility;
using Xunit;

namespace BankAfstemning.Tests
{
    public class DatabaseOpdateringTests : StandInDatabase
    {
        public DatabaseOpdateringTests() : base(false)
        {
        }

        [Fact]
        public void EmptyDatabase_IsBuilt_AndTheVersionCheckReportsOk()
        {
            DatabaseOpdatering.UpdateDatabase(Db);

            var result = ValidateVersionUtil.ValidateVersion(Db);

            Assert.Equal(VersionOklevel.Ok, result.VersionOk);
            Assert.NotNull(result.MyVersion);
            // The version is stored as data in DsVersionData under program code 42010 and must
            // contain the program's own version.
            Assert.Contains(result.MyVersion.ToString(), Scalar<string>("select Data from DsVersionData where Navn = 'BankAfstemning' and ProgramCode = 42010"));
            Assert.False(ValidateVersionUtil.ShouldUpdateDb(Db));
        }

        [Fact]
        public void OlderStoredVersion_ReportsThatTheDatabaseShouldUpgrade()
        {
            DatabaseOpdatering.UpdateDatabase(Db);
            Execute("insert into DsVersionData (Navn, ProgramCode, Data) values ('BankAfstemning', 42010, " +
                    "'<VersionsData><ProgramVersion><![CDATA[0.0.0.1]]></ProgramVersion></VersionsData>')");

            Assert.True(ValidateVersionUtil.ShouldUpdateDb(Db));
            Assert.NotEqual(VersionOklevel.Ok, ValidateVersionUtil.ValidateVersion(Db, false).VersionOk);
        }

        [Fact]
        public void RunningTwice_KeepsTheRows_AndUpgradesAnOlderTable()
        {
            // A two-column table plays the part of an older schema; the update must add the
            // missing columns without losing the Drift row.
            Execute("create table DSBankAccount (DSBankAccountId int IDENTITY(1,1) PRIMARY KEY, Name nvarchar(50))");
            Execute("insert into DSBankAccount (Name) values ('Drift')");

            DatabaseOpdatering.UpdateDatabase(Db);
            // PrimoSaldo and ReconciliationType exist only after the first update, and the second
            // run must keep their values.
            Execute("update DSBankAccount set PrimoSaldo = 12.50, ReconciliationType = 2");
            DatabaseOpdatering.UpdateDatabase(Db);

            Assert.Equal("Drift", Scalar<string>("select Name from DSBankAccount where PrimoSaldo = 12.50 and ReconciliationType = 2"));
            Assert.Equal(1, Scalar<int>("select count(*) from DSBankAccount"));
            // The column is added once, not once per run.
            Assert.Equal(1, Scalar<int>("select count(*) from information_schema.columns where table_name = 'DSBankAccount' and column_name = 'SidstLaastAf'"));
        }
    }
}
