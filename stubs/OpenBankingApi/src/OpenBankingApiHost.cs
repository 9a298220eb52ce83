// Stand-in for the Aiia open-banking API, which cannot be had here. A small HTTP server on 127.0.0.1
// for the paths that Valdafen.OpenBanking calls, below BaseAddress (http://127.0.0.1:port/V1/):
// - GET oauth/connect?client_id=..&redirect_uri=..&response_type=code[&email=..|&consentId=..]: the
//   consent page; it grants the consent at once and redirects to {redirect_uri}/?code={code};
// - POST oauth/token with the client's Basic credentials: grant_type authorization_code (code and the
//   same redirect url) or refresh_token (refreshToken); each code and refresh token is used once;
//   the refresh token carries the consent id in its middle part, base64 JSON {"consentIds":".."};
// - GET accounts, GET accounts/{id}, POST accounts/{id}/transactions/query (dateRange "from/to",
//   count, pagingToken), POST update?fullSync= (Culture, RedirectUrl): these need a Bearer access
//   token that this server issued and that has not expired, else 401.
// The accounts and their transactions come from the JSON file, read again on every request:
//   {"clientId": "..", "clientSecret": "..",   (optional: when given, the client must send them)
//    "tokenLifetimeSeconds": 3600,             (optional; 0 makes every access token expire at once)
//    "accounts": [{"id", "accountProvider": {"id", "name"}, "name", "number": {"bban", "bbanParsed":
//      {"bankCode", "accountNumber"}, "bbanType", "iban"}, "bookedBalance", "availableBalance",
//      "currency", "type", "syncStatus", "lastSynchronized", "isOrphaned",
//      "transactions": [{"id", "nagApiTransactionId", "amount", "balance": {"value"}, "currency",
//        "date", "creationDate", "state", "text", "originalText", "type", "isDeleted"}]}]}
// Errors come in the API's shape {"error": .., "error_description": ..}.
// It speaks plain HTTP/1.1 on a TcpListener, one request a connection: Mono's HttpListener cannot parse a
// request once the code-pages encoding provider is registered (BririZaDatabase does), so the tests that
// run it in-process beside the program's code could not use it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OpenBankingApi
{
    public class OpenBankingApiHost : IDisposable
    {
        private const string PathPrefix = "/V1/";

        private static readonly string[] Cultures = { "da", "en", "sv", "nb", "fi" };

        private readonly TcpListener _listener;
        private readonly string _dataFile;

        // code -> redirect url and consent id of the consent it was given for
        private readonly Dictionary<string, Tuple<string, string>> _codes = new Dictionary<string, Tuple<string, string>>();
        // access token -> expiry (UTC)
        private readonly Dictionary<string, DateTime> _accessTokens = new Dictionary<string, DateTime>();
        // refresh token -> consent id
        private readonly Dictionary<string, string> _refreshTokens = new Dictionary<string, string>();

        /// <param name="port">Port on 127.0.0.1; 0 takes a free one</param>
        /// <param name="dataFile">JSON file of the accounts and transactions</param>
        public OpenBankingApiHost(int port, string dataFile)
        {
            _dataFile = dataFile;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            BaseAddress = $"http://127.0.0.1:{((IPEndPoint)_listener.LocalEndpoint).Port}{PathPrefix}";
            new Thread(Serve) { IsBackground = true, Name = "OpenBankingApi" }.Start();
        }

        /// <summary>
        /// The API's base url, ending with "/": the value for SandBoxApiUrl/ProductionApiUrl
        /// </summary>
        public string BaseAddress { get; }

        /// <summary>
        /// Method, path with query and body of each request
        /// </summary>
        public event Action<string> OnReceived;

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException ||
                                          e is InvalidOperationException)
                {
                    return;
                }

                using (client)
                {
                    var stream = client.GetStream();
                    try
                    {
                        var request = Request.Read(stream);
                        if (request != null)
                            Answer(request, stream);
                    }
                    catch (Exception e)
                    {
                        Error(stream, 500, "", e.Message);
                    }
                }
            }
        }

        private void Answer(Request request, Stream response)
        {
            var path = request.Path.Substring(PathPrefix.Length).Trim('/');
            OnReceived?.Invoke($"{request.Method} {path}{request.RawQuery} {request.Body}");
            var body = string.IsNullOrWhiteSpace(request.Body) ? new JObject() : Parse(request.Body);
            var data = Parse(File.ReadAllText(_dataFile));
            var get = request.Method == "GET";

            if (path == "oauth/connect" && get)
            {
                Connect(request, response, data);
                return;
            }

            if (path == "oauth/token" && !get)
            {
                Token(request, response, body, data);
                return;
            }

            if (!HasAccess(request))
            {
                Error(response, 401, "", "The access token is expired or unknown");
                return;
            }

            var parts = path.Split('/');
            var accounts = data["accounts"] as JArray ?? new JArray();
            if (path == "accounts" && get)
            {
                Json(response, 200, new JObject { ["accounts"] = new JArray(accounts.Select(WithoutTransactions)) });
            }
            else if (parts[0] == "accounts" && (parts.Length == 2 && get || parts.Length == 4 && path.EndsWith("/transactions/query") && !get))
            {
                var account = accounts.FirstOrDefault(a => (string)a["id"] == parts[1]);
                if (account == null)
                    Error(response, 404, "", "Unknown account " + parts[1]);
                else if (get)
                    Json(response, 200, WithoutTransactions(account));
                else
                    Transactions(response, body, account);
            }
            else if (path == "update" && !get)
            {
                var culture = Value(body, "culture");
                if (!Cultures.Contains(culture))
                    Error(response, 400, "Error in Culture", "Unknown culture " + culture);
                else
                    Json(response, 200, new JObject { ["status"] = "AllQueued", ["authUrl"] = null, ["expiresAt"] = null });
            }
            else
            {
                Error(response, 404, "", "Not found: " + path);
            }
        }

        private void Connect(Request request, Stream response, JObject data)
        {
            var query = request.Query;
            var redirectUrl = query["redirect_uri"];
            if (query["response_type"] != "code" || string.IsNullOrEmpty(redirectUrl) ||
                (data["clientId"] != null && query["client_id"] != (string)data["clientId"]))
            {
                Error(response, 400, "invalid_request", "client_id, redirect_uri or response_type is wrong");
                return;
            }

            var code = NewId();
            var consentId = string.IsNullOrEmpty(query["consentId"]) ? NewId() : query["consentId"];
            _codes[code] = Tuple.Create(redirectUrl, consentId);
            Write(response, 302, "", "Location: " + redirectUrl.TrimEnd('/') + "/?code=" + code + "\r\n");
        }

        private void Token(Request request, Stream response, JObject body, JObject data)
        {
            var credentials = request.Header("Authorization");
            var client = credentials.StartsWith("Basic ")
                ? Encoding.UTF8.GetString(Convert.FromBase64String(credentials.Substring(6))).Split(new[] { ':' }, 2)
                : null;
            if (client?.Length != 2 || (data["clientId"] != null &&
                                        (client[0] != (string)data["clientId"] || client[1] != (string)data["clientSecret"])))
            {
                Error(response, 401, "invalid_client", "Unknown client or wrong secret");
                return;
            }

            string consentId;
            var grantType = Value(body, "grant_type");
            if (grantType == "authorization_code")
            {
                var code = Value(body, "code") ?? "";
                if (!_codes.TryGetValue(code, out var grant) || grant.Item1 != Value(body, "redirectUrl", "redirect_uri"))
                {
                    Error(response, 400, "invalid_grant", "The code is unknown, used, or given for another redirect url");
                    return;
                }

                _codes.Remove(code);
                consentId = grant.Item2;
            }
            else if (grantType == "refresh_token")
            {
                var refreshToken = Value(body, "refreshToken", "refresh_token") ?? "";
                if (!_refreshTokens.TryGetValue(refreshToken, out consentId))
                {
                    Error(response, 400, "invalid_grant", "The refresh token is unknown or used");
                    return;
                }

                _refreshTokens.Remove(refreshToken);
            }
            else
            {
                Error(response, 400, "unsupported_grant_type", "grant_type " + grantType);
                return;
            }

            var lifetime = (int?)data["tokenLifetimeSeconds"] ?? 3600;
            var accessToken = NewId();
            _accessTokens[accessToken] = DateTime.UtcNow.AddSeconds(lifetime);
            var payload = new JObject { ["consentIds"] = consentId }.ToString(Formatting.None);
            var newRefreshToken = "rt." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payload)).TrimEnd('=') + "." + NewId();
            _refreshTokens[newRefreshToken] = consentId;
            Json(response, 200, new JObject
            {
                ["access_token"] = accessToken,
                ["expires_in"] = lifetime,
                ["redirect_uri"] = Value(body, "redirectUrl", "redirect_uri"),
                ["refresh_token"] = newRefreshToken,
                ["token_type"] = "Bearer"
            });
        }

        private bool HasAccess(Request request)
        {
            var authorization = request.Header("Authorization");
            return authorization.StartsWith("Bearer ") &&
                   _accessTokens.TryGetValue(authorization.Substring(7), out var expires) && expires > DateTime.UtcNow;
        }

        /// <summary>
        /// The account's transactions dated within dateRange, count at a time; pagingToken is the
        /// position of the next page, given while more remain.
        /// </summary>
        private static void Transactions(Stream response, JObject body, JToken account)
        {
            var range = (Value(body, "dateRange") ?? "").Split('/');
            var pagingToken = Value(body, "pagingToken") ?? "0";
            if (range.Length != 2 || !TryParseDate(range[0], out var from) || !TryParseDate(range[1], out var to) ||
                !int.TryParse(Value(body, "count"), out var count) || count <= 0 ||
                !int.TryParse(pagingToken, out var start) || start < 0)
            {
                Error(response, 400, "invalid_request", "dateRange, count or pagingToken is wrong");
                return;
            }

            var inRange = (account["transactions"] as JArray ?? new JArray())
                .Where(t => !TryParseDate((string)t["date"], out var date) || date >= from && date <= to)
                .ToList();
            Json(response, 200, new JObject
            {
                ["transactions"] = new JArray(inRange.Skip(start).Take(count)),
                ["pagingToken"] = start + count < inRange.Count ? (start + count).ToString() : null
            });
        }

        private static JToken WithoutTransactions(JToken account)
        {
            var copy = (JObject)account.DeepClone();
            copy.Remove("transactions");
            return copy;
        }

        private static bool TryParseDate(string text, out DateTimeOffset date)
        {
            return DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out date);
        }

        /// <summary>
        /// The first of the names that the body holds, ignoring case (the client sends Culture and
        /// RedirectUrl, code and redirectUrl)
        /// </summary>
        private static string Value(JObject body, params string[] names)
        {
            return names.Select(n => body.GetValue(n, StringComparison.OrdinalIgnoreCase)).FirstOrDefault(v => v != null)?.ToString();
        }

        private static JObject Parse(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(reader);
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static void Error(Stream response, int status, string error, string description)
        {
            Json(response, status, new JObject { ["error"] = error, ["error_description"] = description });
        }

        private static void Json(Stream response, int status, JToken json)
        {
            Write(response, status, json.ToString(Formatting.None), "");
        }

        private static void Write(Stream response, int status, string json, string headers)
        {
            var body = Encoding.UTF8.GetBytes(json);
            var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(HttpStatusCode)status}\r\n{headers}" +
                                               $"Content-Type: application/json; charset=utf-8\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
            response.Write(head, 0, head.Length);
            response.Write(body, 0, body.Length);
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        /// <summary>
        /// One HTTP/1.1 request: request line, headers, and a body of Content-Length bytes
        /// </summary>
        private class Request
        {
            private readonly Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public string Method { get; private set; }

            public string Path { get; private set; }

            public string RawQuery { get; private set; }

            public NameValueCollection Query { get; private set; }

            public string Body { get; private set; }

            public string Header(string name)
            {
                return _headers.TryGetValue(name, out var value) ? value : "";
            }

            /// <summary>
            /// Null when the client closes the connection before a whole head has come
            /// </summary>
            public static Request Read(Stream stream)
            {
                var head = new List<byte>();
                while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' ||
                       head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
                {
                    var b = stream.ReadByte();
                    if (b < 0)
                        return null;
                    head.Add((byte)b);
                }

                var lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                var requestLine = lines[0].Split(' ');
                var target = requestLine[1];
                var queryStart = target.IndexOf('?');
                var request = new Request
                {
                    Method = requestLine[0],
                    Path = Uri.UnescapeDataString(queryStart < 0 ? target : target.Substring(0, queryStart)),
                    RawQuery = queryStart < 0 ? "" : target.Substring(queryStart)
                };
                request.Query = HttpUtility.ParseQueryString(request.RawQuery);
                foreach (var line in lines.Skip(1))
                {
                    var colon = line.IndexOf(':');
                    request._headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }

                if (request.Header("Expect").Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                {
                    var goOn = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                    stream.Write(goOn, 0, goOn.Length);
                }

                var body = new byte[int.TryParse(request.Header("Content-Length"), out var length) ? length : 0];
                for (var read = 0; read < body.Length;)
                {
                    var n = stream.Read(body, read, body.Length - read);
                    if (n <= 0)
                        return null;
                    read += n;
                }

                request.Body = Encoding.UTF8.GetString(body);
                return request;
            }
        }
    }
}
