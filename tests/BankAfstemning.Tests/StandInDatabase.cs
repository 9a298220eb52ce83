using System;
using System.Data.SqlClient;
using BankAfstemning.Models;
using BankAfstemning.Update;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Kode;
using SqlServer;
using Xunit;

// SystemData is one shared instance, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BankAfstemning.Tests
{
    /// <summary>
    /// A new database on the SQL Server stand-in (stubs/SqlServer) with the host ERP schema, built
    /// up by DatabaseOpdatering and set as SystemData's database, as the program does at start.
    /// </summary>
    public abstract class StandInDatabase : IDisposable
    {
        protected readonly SqlServerStandIn Server = SqlServerStandIn.Start();
        protected readonly BririZaDatabase Db;

        protected StandInDatabase(bool update = true)
        {
            Db = new BririZaDatabase(false) { Connectionstring = Server.ConnectionString };
            if (update)
                DatabaseOpdatering.UpdateDatabase(Db);
            SystemData.Instance.ValdafenDb = Db;
            SystemData.Instance.ActiveUser = null;
            SystemData.Instance.BoligKodeList = new Koder(Server.ConnectionString);
            BoligKoder.Reset();
        }

        public void Dispose() => Server.Dispose();

        protected void Execute(string sql)
        {
            BririZaDatabase.DoExecute(new SqlConnection(Server.ConnectionString), sql, true);
        }

        protected T Scalar<T>(string sql) => BririZaDatabase.DoSql<T>(new SqlConnection(Server.ConnectionString), sql, true);
    }
}
