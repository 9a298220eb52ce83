/*
 * Tests the service against a local HttpListener that plays the remote API. The constructor picks
 * a free loopback port, starts the listener under /V1/ and runs Serve on a background task. Each
 * test queues canned answers per path with Answer, builds a service through Service() and calls
 * one method. It then checks the mapped result and the recorded requests. A path with nothing
 * queued gets 404 with an empty body, and Dispose closes the listener, which ends the serve loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Valdafen.OpenBanking.Interface;
using Valdafen.OpenBanking.Service;
using Xunit;

namespace Valdafen.OpenBanking.Tests {
    /// <summary>
    /// Runs the service against an HttpListener on 127.0.0.1 that answers each path with the status and
    /// body the test gives, and records the requests.
    /// </summary>
    public class OpenBankingServiceTests : IDisposable {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Keys are paths relative to /V1/, and each queue is used in order, so two Answer calls on
        /// one path serve two successive requests.
        /// </summary>
        private readonly Dictionary<string, Queue<Tuple<int, string>>> _answers = new Dictionary<string, Queue<Tuple<int, string>>>();
        /// <summary>
        /// Each entry holds the relative path, the Authorization header and the request body, in
        /// arrival order.
        /// </summary>
        private readonly List<Tuple<string, string, string>> _requests = new List<Tuple<string, string, string>>();
        private readonly string _baseUrl;

        private class Config : IOpenBankingConfig {
            public string BaseUrl { get; set; }
            public string ClientId => "klient";
            public bool IsValid() => true;
            public string GetClientSecret() => "hemmelig";
        }

        private class Tracer : ITraceWebCalls {
            public void Trace(string method, string resource, string baseUrl, string correlationId) { }
            public void TryTo(string method, string resource, string baseUrl, string correlationId) { }
            public void Success(string method, string resource, string baseUrl, string correlationId) { }
            public void Error(string method, string resource, string errorcode, string errorContent, string correlationId) { }
            public void TraceContent(string method, string resource, string content, string correlationId) { }
        }

        public OpenBankingServiceTests() {
            // Port 0 lets the OS choose a free port, which is read and released so the
            // HttpListener can bind to it.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            _baseUrl = $"http://127.0.0.1:{port}/V1/";
            _listener.Prefixes.Add(_baseUrl);
            _listener.Start();
            // Serve blocks in GetContext on a pool thread while the test method runs its calls.
            Task.Run(Serve);
        }

        private void Serve() {
            while (_listener.IsListening) {
                HttpListenerContext context;
                // Closing the listener in Dispose makes GetContext throw one of these, which ends
                // the loop.
                try { context = _listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                // For example, "/V1/accounts/A1" becomes "accounts/A1", the same form Answer uses
                // as a key.
                var path = context.Request.Url.AbsolutePath.Substring("/V1/".Length);
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                lock (_requests) _requests.Add(Tuple.Create(path, context.Request.Headers["Authorization"], body));
                // Once a path's queue is empty, later requests to it also fall back to 404.
                var answer = _answers.TryGetValue(path, out var queue) && queue.Count > 0 ? queue.Dequeue() : Tuple.Create(404, "");
                var bytes = Encoding.UTF8.GetBytes(answer.Item2);
                context.Response.StatusCode = answer.Item1;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private void Answer(string path, int status, string json) {
            if (!_answers.ContainsKey(path)) _answers[path] = new Queue<Tuple<int, string>>();
            // Every apostrophe becomes a double quote, so {'a':'b'} is served as {"a":"b"}, and
            // text values in tests cannot contain an apostrophe.
            _answers[path].Enqueue(Tuple.Create(status, json.Replace('\'', '"')));
        }

        private OpenBankingService Service() {
            var service = new OpenBankingService(new Tracer());
            // Points the service at this listener, so every call it makes lands in Serve.
            service.Intialize(new Config { BaseUrl = _baseUrl });
            return service;
        }

        public void Dispose() => _listener.Close();

        [Fact]
        public void TransactionsOfAllPagesAreJoinedAndFiltered() {
            // The first page carries pagingToken p2, so the service should ask again with that
            // token. The second page has none, so no third request follows. The test expects the
            // Reserved transaction to be dropped, and Id to come from nagApiTransactionId and
            // PersonalId from id.
            Answer("accounts/A1/transactions/query", 200, "{'pagingToken':'p2','transactions':[{'id':'t1','nagApiTransactionId':'n1','amount':-12.5,'balance':{'value':100.0},'state':'Booked','date':'2024-01-31T00:00:00','text':'Husleje'}]}");
            Answer("accounts/A1/transactions/query", 200, "{'transactions':[{'id':'t2','nagApiTransactionId':'n2','amount':7,'state':'Reserved'}]}");

            var result = Service().GetTransactions("A1", "adgang", new DateTime(2024, 1, 1), true, "1234-0001234567");

            Assert.True(result.Success);
            var transaction = Assert.Single(result.ReturnValue);
            Assert.Equal("n1", transaction.Id);
            Assert.Equal("t1", transaction.PersonalId);
            Assert.Equal(-12.5m, transaction.Amount);
            Assert.Equal(100m, transaction.Balance);
            Assert.Equal(new DateTime(2024, 1, 31), transaction.Date);
            Assert.Equal(2, _requests.Count);
            Assert.Contains("\"pagingToken\":\"p2\"", _requests[1].Item3);
            Assert.Equal("Bearer adgang", _requests[1].Item2);
        }

        [Fact]
        public void AnAccountWithoutBbanGetsItFromTheIban() {
            // The bban is empty, so the test expects it built from the iban: "12340001234567"
            // after "DK50" splits into 1234 and 0001234567.
            Answer("accounts/A1", 200, "{'id':'A1','accountProvider':{'id':'p','name':'Bank'},'name':'Drift','number':{'bban':'','iban':'DK5012340001234567'},'bookedBalance':10.5,'lastSynchronized':'2024-01-31T10:00:00+00:00'}");

            var account = Service().GetAccountPerId("A1", "adgang").ReturnValue;

            Assert.Equal("1234-0001234567", account.Number2.Bban);
            Assert.Equal("0001234567", account.Number2.BbanParsedDto.AccountNumber);
            Assert.Equal("Bank", account.ProviderName);
            Assert.Equal(10.5m, account.BookedBalance);
        }

        [Fact]
        public void TokensAreAskedForWithTheClientsCredentials() {
            Answer("oauth/token", 200, "{'access_token':'adgang','refresh_token':'forny','redirect_uri':'http://localhost:5000'}");

            var token = Service().GetTokenFromCodeAiia("kode", "http://localhost:5000").ReturnValue;

            Assert.Equal("adgang", token.AccessToken);
            Assert.Equal("forny", token.RefreshToken);
            // The expected header is Basic with base64 of "klient:hemmelig", the client id and
            // secret from Config.
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("klient:hemmelig")), _requests.Single().Item2);
        }

        [Fact]
        public void AnErrorAnswerBecomesAFailedResult() {
            // The 401 body's error and error_description should map to ErrorCode and
            // ErrorDescription. For the 400 on update, details should become the ErrorDescription.
            Answer("accounts", 401, "{'error':'invalid_token','error_description':'Udløbet'}");
            Answer("update", 400, "{'error':'bad','details':'Forkert kultur'}");

            var accounts = Service().GetAccounts("gammel");
            var update = Service().RequestAccountSynchronization("adgang", "http://localhost:5000", "da", true);

            Assert.False(accounts.Success);
            Assert.Equal(401, accounts.HttpStatusCode);
            Assert.Equal("invalid_token", accounts.ErrorCode);
            Assert.Equal("Udløbet", accounts.ErrorDescription);
            Assert.Equal("Forkert kultur", update.ErrorDescription);
        }
    }
}
