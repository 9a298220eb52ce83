/*
 * Drives ViiaApi end to end against a local SQL Server database and an HTTP host that serves
 * accounts and transactions from a JSON file this class writes. The constructor gives each test a
 * fresh database, data file and host. It also points the SystemData singleton at them before
 * building the schema, and Dispose removes them again. Tests rewrite the data file between calls
 * to change what the bank returns and connect a user through the consent redirect. They then check
 * the DSBankAccount and DSBankTransaction rows with plain SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemning.Update;
using KonvBririZaToolbox.Db;
using OpenBankingApi;
using SqlServer;
using Xunit;

namespace ApiGateway.Tests {
    /// <summary>
    /// Runs ViiaApi as 008 creates and calls it, on the SQL Server stand-in (the program's tables from
    /// DatabaseOpdatering) and the open-banking API stand-in, which serves the accounts of a JSON file.
    /// </summary>
    public class ViiaApiTests : IDisposable {
        /// <summary>
        /// Start date handed to every account and sync call; every transaction date the tests write
        /// falls on or after it.
        /// </summary>
        private static readonly DateTime FromDate = new DateTime(2024, 1, 1);

        /// <summary>
        /// xUnit creates a new instance of the class for each test, so these fields, and the
        /// database and file behind them, are never shared between tests.
        /// </summary>
        private readonly SqlServerStandIn _sql = SqlServerStandIn.Start();
        private readonly string _dataFile = Path.GetTempFileName();
        private readonly OpenBankingApiHost _api;
        private readonly BririZaDatabase _db;
        private readonly User _user;

        public ViiaApiTests() {
            // The file must exist before the host is created on it; a lifetime of 3600 seconds
            // gives tokens that stay valid through a test, and A1 starts with no transactions.
            WriteData(3600);
            _api = new OpenBankingApiHost(0, _dataFile);
            _db = new BririZaDatabase(false) { Connectionstring = _sql.ConnectionString };
            // CreateApi reads these SystemData values, so they are set before any api is built;
            // both production and sandbox urls point at the host, so UseTestApi does not change
            // which server is called.
            SystemData.Instance.ValdafenDb = _db;
            SystemData.Instance.ProductionApiUrl = _api.BaseAddress;
            SystemData.Instance.SandBoxApiUrl = _api.BaseAddress;
            // The schema is built before GetUser, so the user lookup runs against the program's
            // tables.
            DatabaseOpdatering.UpdateDatabase(_db);
            _user = new UserHandler(_db).GetUser("TST");
        }

        public void Dispose() {
            _api.Dispose();
            _sql.Dispose();
            File.Delete(_dataFile);
        }

        /// <summary>
        /// Account A1 with the given transactions, and account A2 without any.
        /// </summary>
        private void WriteData(int tokenLifetimeSeconds, params string[] transactions) {
            // Doubled braces come out of string.Format as single braces; for 0001234567 the result
            // has bban 1234-0001234567 and iban DK5012340001234567, the bban the connection test
            // reads back.
            const string number = "'number':{{'bban':'1234-{0}','bbanParsed':{{'bankCode':'1234','accountNumber':'{0}'}},'iban':'DK501234{0}'}}";
            const string common = "'accountProvider':{'id':'p1','name':'Testbanken'},'currency':'DKK','type':'Current','lastSynchronized':'2024-02-01T06:00:00+00:00'";
            // A2 gets no transactions key at all, while A1 gets an array that is empty when no
            // transactions are passed.
            var json = "{'tokenLifetimeSeconds':" + tokenLifetimeSeconds + ",'accounts':[" +
                       "{'id':'A1','name':'Drift'," + string.Format(number, "0001234567") + ",'bookedBalance':1000.5," + common +
                       ",'transactions':[" + string.Join(",", transactions) + "]}," +
                       "{'id':'A2','name':'Opsparing'," + string.Format(number, "0007654321") + ",'bookedBalance':0," + common + "}]}";
            // Single quotes keep the C# literals readable and are turned into the double quotes
            // JSON needs only here, so no value written may itself contain a quote.
            File.WriteAllText(_dataFile, json.Replace('\'', '"'));
        }

        /// <summary>
        /// Transaction("t1", "2024-01-02", 8500m) gives id t1, nagApiTransactionId nt1, amount 8500
        /// and date 2024-01-02T00:00:00Z; the invariant culture keeps a comma decimal separator out
        /// of the JSON, and state defaults to Booked.
        /// </summary>
        private static string Transaction(string id, string date, decimal amount, string state = "Booked") {
            return $"{{'id':'{id}','nagApiTransactionId':'n{id}','amount':{amount.ToString(CultureInfo.InvariantCulture)},'balance':{{'value':0}}," +
                   $"'currency':'DKK','date':'{date}T00:00:00Z','creationDate':'{date}T00:00:00Z','state':'{state}','text':'Post {id}','type':'Payment'}}";
        }

        /// <summary>
        /// Passes the SystemData values in the order ViiaApi takes them; tests pass a null user for
        /// the calls that work over all connected users.
        /// </summary>
        private ViiaApi CreateApi(User user) {
            var data = SystemData.Instance;
            return new ViiaApi(data.ValdafenDb, user, new BankAccountList(_db), data.ViiaClientId, data.ViiaClientSecret, data.ServiceDetaljer,
                data.UseTestApi, data.ProductionApiUrl, data.SandBoxApiUrl, data.RedirectUrl, data.RedirectPort);
        }

        /// <summary>
        /// What the add-account dialog does: opens the consent url, takes the code from the redirect,
        /// and hands it to GetTokenFromCodeViia.
        /// </summary>
        private string Connect(ViiaApi api) {
            // The user's consent id goes into the url; the host answers with a redirect to
            // RedirectUrl that carries the code.
            var url = api.RequestAuthenticationUrl("test@example.dk", _user.ConsentId);
            var request = (HttpWebRequest)WebRequest.Create(url);
            // Without this the client would follow the redirect, and the test needs the Location
            // header itself.
            request.AllowAutoRedirect = false;
            string location;
            using (var response = (HttpWebResponse)request.GetResponse())
                location = response.Headers[HttpResponseHeader.Location];
            Assert.StartsWith(api.RedirectUrl + "/?code=", location);
            api.GetTokenFromCodeViia(location.Substring(location.IndexOf("code=", StringComparison.Ordinal) + 5));
            return url;
        }

        /// <summary>
        /// Each call opens its own connection, so it sees what ViiaApi has committed; the result is
        /// the first column of the first row.
        /// </summary>
        private object Scalar(string sql) {
            using (var conn = new SqlConnection(_sql.ConnectionString))
            using (var cmd = new SqlCommand(sql, conn)) {
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Filters on the bank's account id string (A1, A2) through the join, since transaction
        /// rows hold only the numeric DSBankAccountId.
        /// </summary>
        private int TransactionCount(string accountId) {
            return Convert.ToInt32(Scalar($"select count(*) from DSBankTransaction t join DSBankAccount a on a.DSBankAccountId = t.DSBankAccountId where a.Id = '{accountId}'"));
        }

        /// <summary>
        /// Calls the lock procedure the way another user's session would; returns true when the
        /// procedure yields a row, which the tests expect both when locking and when unlocking.
        /// </summary>
        private bool Lock(string userInit, int accountId, bool lockAccount) {
            using (var conn = new SqlConnection(_sql.ConnectionString))
            using (var cmd = new SqlCommand("dbo.Ds_LaasBankKonto", conn) { CommandType = CommandType.StoredProcedure }) {
                cmd.Parameters.AddWithValue("@BrugerInit", userInit);
                cmd.Parameters.AddWithValue("@KontoId", accountId);
                cmd.Parameters.AddWithValue("@JaNej", lockAccount ? 1 : 0);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                    return reader.Read();
            }
        }

        [Fact]
        public void ConnectingABankStoresTheTokensOfTheCodeForTheUser() {
            var url = Connect(CreateApi(_user));

            // The consent url is built on the host address with the configured client id, and its
            // redirect uri comes from RedirectUrl and RedirectPort.
            Assert.StartsWith(_api.BaseAddress + "oauth/connect?client_id=" + SystemData.Instance.ViiaClientId, url);
            Assert.Contains("redirect_uri=http://localhost:5000&", url);
            // Only the connected user has tokens, so exactly one access user exists.
            var stored = Assert.Single(new UserHandler(_db).GetAccessUsers());
            Assert.Equal(_user.UserId, stored.UserId);
            Assert.False(string.IsNullOrEmpty(stored.AccessToken));
            Assert.NotNull(stored.ConsentId);
        }

        [Fact]
        public void ConnectToAccountFromViiaStoresTheBanksAccountsForTheUser() {
            var api = CreateApi(_user);
            Connect(api);

            var messages = api.ConnectToAccountFromViia(FromDate, true, Translator.Instance, false, null, false);

            Assert.False(messages.HasError(), string.Join(" / ", messages.Select(m => m.Title + ": " + m.Message)));
            // Both accounts in the file are stored for this user, A2 even though it has no
            // transactions.
            Assert.Equal(2, Convert.ToInt32(Scalar($"select count(*) from DSBankAccount where DSUserId = {_user.UserId} and Id in ('A1', 'A2')")));
            Assert.Equal("1234-0001234567", Scalar("select Bban from DSBankAccount where Id = 'A1'"));
            Assert.Equal(1000.5m, Convert.ToDecimal(Scalar("select BookedBalance from DSBankAccount where Id = 'A1'")));
        }

        [Fact]
        public void UpdatingTheAccountsGoesOnPastAUserWithoutLoginToken() {
            var handler = new UserHandler(_db);
            // AND connects and fetches the accounts, so A1 and A2 belong to AND's connection.
            var other = handler.GetUser("AND");
            var api = CreateApi(other);
            Connect(api);
            api.ConnectToAccountFromViia(FromDate, true, Translator.Instance, false, null, false);
            // TST keeps an access token but loses its login token; this is the user the sync must
            // go past.
            _user.AccessToken = "udloebet";
            _user.LoginToken = "";
            handler.UpdateUser(_user);
            // Status 0 lets the last assertion show that the sync reached A1 and set it back to 1.
            Scalar("update DSBankAccount set Status = 0 where Id = 'A1'");

            var accounts = new BankAccountList(_db);
            accounts.GetBankAccounts(other, null, new List<int>(), new List<int>(), true);

            // With a null user the sync covers every connected user: the result is NotConnected
            // because of TST, yet AND's A1 is still updated.
            Assert.Equal(SyncResult.NotConnected, CreateApi(null).SynchronizeBankAccountsFromViia(accounts));
            Assert.Equal(1, Convert.ToInt32(Scalar("select Status from DSBankAccount where Id = 'A1'")));
        }

        [Fact]
        public void RefreshAllTokensRenewsTheTokensAndClearsThoseTheBankRefuses() {
            Connect(CreateApi(_user));
            var handler = new UserHandler(_db);
            var before = handler.GetAccessUsers().Single();
            var other = handler.GetUser("AND");
            // AND gets tokens the host does not know, so the bank refuses to refresh them.
            other.AccessToken = "udloebet";
            other.LoginToken = "ukendt";
            handler.UpdateUser(other);

            CreateApi(null).RefreshAllTokens(null);

            // AND's tokens are cleared, leaving TST as the single access user, with new access and
            // login tokens but the same consent id.
            var after = Assert.Single(handler.GetAccessUsers());
            Assert.Equal(_user.UserId, after.UserId);
            Assert.NotEqual(before.AccessToken, after.AccessToken);
            Assert.NotEqual(before.LoginToken, after.LoginToken);
            Assert.Equal(before.ConsentId, after.ConsentId);
        }

        [Fact]
        public void GroupSyncStoresNewBookedTransactionsOnce() {
            // t3 is Reserved, so only t1 and t2 are booked transactions.
            WriteData(3600, Transaction("t1", "2024-01-02", 8500m), Transaction("t2", "2024-01-15", -1249.25m), Transaction("t3", "2024-01-31", -7000m, "Reserved"));
            Connect(CreateApi(_user));
            var api = CreateApi(null);

            api.SynchronizeDataFromViiaDataByGroupFromViia(FromDate, null, true, true, Translator.Instance, false, null, false);
            // The second run receives the same two booked transactions and must not store them
            // again.
            api.SynchronizeDataFromViiaDataByGroupFromViia(FromDate, null, true, true, Translator.Instance, false, null, false);

            Assert.Equal(2, TransactionCount("A1"));
            // The reserved t3 gets no transaction row, but its amount is kept on the account.
            Assert.Equal(-7000m, Convert.ToDecimal(Scalar("select ReservedAmount from DSBankAccount where Id = 'A1'")));
            Assert.Equal(-1249.25m, Convert.ToDecimal(Scalar("select Amount from DSBankTransaction where Id = 't2'")));

            // t3 is gone and t4 is new, so the next sync adds only t4, for a total of 3.
            WriteData(3600, Transaction("t1", "2024-01-02", 8500m), Transaction("t2", "2024-01-15", -1249.25m), Transaction("t4", "2024-02-01", 100m));
            api.SynchronizeDataFromViiaDataByGroupFromViia(FromDate, null, true, true, Translator.Instance, false, null, false);

            Assert.Equal(3, TransactionCount("A1"));
            Assert.Equal(0, TransactionCount("A2"));
        }

        [Fact]
        public void AnAccountLockedByAnotherUserIsNotSynchronizedAndASyncReleasesItsLock() {
            var api = CreateApi(_user);
            Connect(api);
            api.ConnectToAccountFromViia(FromDate, true, Translator.Instance, false, null, false);
            var accountId = Convert.ToInt32(Scalar("select DSBankAccountId from DSBankAccount where Id = 'A1'"));
            // A1 now has one transaction to fetch, so a count of 0 below shows the locked sync
            // stored nothing.
            WriteData(3600, Transaction("t1", "2024-01-02", 8500m));
            Assert.True(Lock("AND", accountId, true));

            Assert.Equal(SyncResult.AccessDenied, api.SynchronizeBankAccountDataFromViia(accountId, FromDate, true, Translator.Instance, false, null, false));
            Assert.Equal(0, TransactionCount("A1"));

            Assert.True(Lock("AND", accountId, false));
            Assert.Equal(SyncResult.Ok, api.SynchronizeBankAccountDataFromViia(accountId, FromDate, true, Translator.Instance, false, null, false));
            Assert.Equal(1, TransactionCount("A1"));
            // AND can lock the account again only because the sync released the lock it had taken
            // on A1.
            Assert.True(Lock("AND", accountId, true));
        }

        [Fact]
        public void AnExpiredTokenIsRefreshedOnceWhenAnAccountIsSynchronized() {
            var api = CreateApi(_user);
            Connect(api);
            api.ConnectToAccountFromViia(FromDate, true, Translator.Instance, false, null, false);
            var accountId = Convert.ToInt32(Scalar("select DSBankAccountId from DSBankAccount where Id = 'A1'"));
            // Tokens issued from now on have a lifetime of 0 seconds, so the refresh below leaves
            // the user holding an already expired token.
            WriteData(0);
            api.RefreshAllTokens(null);
            var expired = new UserHandler(_db).GetAccessUsers().Single();
            // Restores the 3600-second lifetime, so the refresh made during the sync yields a
            // valid token.
            WriteData(3600, Transaction("t1", "2024-01-02", 8500m));

            Assert.Equal(SyncResult.Ok, api.SynchronizeBankAccountDataFromViia(accountId, FromDate, true, Translator.Instance, false, null, false));

            Assert.Equal(1, TransactionCount("A1"));
            // The stored access token has changed, showing the sync refreshed it before fetching
            // t1.
            Assert.NotEqual(expired.AccessToken, new UserHandler(_db).GetAccessUsers().Single().AccessToken);
        }

        [Fact]
        public void AnExpiredTokenMakesTheAccountConnectionAnError() {
            // The token obtained from the code expires at once, so fetching the accounts fails.
            WriteData(0);
            var api = CreateApi(_user);
            Connect(api);

            var messages = api.ConnectToAccountFromViia(FromDate, true, Translator.Instance, false, null, false);

            Assert.True(messages.HasError());
            // Counts every account, not just this user's, so the failed connection stored none at
            // all.
            Assert.Equal(0, Convert.ToInt32(Scalar("select count(*) from DSBankAccount")));
        }
    }
}
