/*
 * Turns calls for OAuth tokens, a bank connect URL, accounts, a manual sync and transaction
 * history into HTTP requests against the configured base URL, and wraps each outcome in an
 * OpenBankingResult. Every remote call goes through Post and then Execute. Execute builds a new
 * REST client, sets headers and a fresh correlation id, reports the call to the tracer, and maps
 * the response. A 200 response is deserialized into the requested type. Any other status becomes a
 * failure carrying the status code plus the error fields read leniently from the body. Only the
 * token and auth-URL methods check the config before doing any work.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1;
using Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1.AccountTypes;
using Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1.TransactionTypes;
using RestSharp;
using Newtonsoft.Json;
using Valdafen.OpenBanking.Interface;



namespace Valdafen.OpenBanking.ExternalService
{

    /// <summary>
    /// Adds no members to IBankingService, so it differs from it only by type.
    /// </summary>
    public interface IAiiaBankingService : IBankingService
    {
    }

    /// <summary>
    /// Holds no per-call state: config, tracer and client factory are fixed at construction, and
    /// each request builds its own client and correlation id.
    /// </summary>
    public class BankingService : IAiiaBankingService 
    {
     
        private readonly IOpenBankingConfig _config;
        private readonly ITraceWebCalls _tracer;
        /// <summary>
        /// Invoked once per Execute, so no client is reused between requests.
        /// </summary>
        private readonly Func<IRestClient> _createRestClient;


        /// <summary>
        /// Passes a null factory, which the main constructor replaces with one that returns a new
        /// RestClient.
        /// </summary>
        public BankingService(IOpenBankingConfig config, ITraceWebCalls tracer)
            :this(config, tracer, null)
        {
          
        }

        public BankingService(IOpenBankingConfig config, ITraceWebCalls tracer, Func<IRestClient> createRestClient)
        {
            _config = config;
            _tracer = tracer;
            // Without this fallback, Execute would throw on the first call whenever no factory is
            // supplied.
            _createRestClient = createRestClient ?? ( () => new RestClient() );
        }

        /// <summary>
        /// Exchanges an authorization code for a Token by posting to oauth/token with Basic client
        /// credentials and no bearer token. An invalid config returns before any network call.
        /// </summary>
        public  OpenBankingResult<Token> GetTokenFromCode(string code, string redirectUrl)
        {
            if (!_config.IsValid()) { return OpenBankingResult<Token>.InvalidConfig(); }

            // The anonymous object's member names become the JSON keys, so the body is {code,
            // grant_type, redirectUrl}. Passing true for secretsOn also keeps the token response
            // out of the traced content.
            var result = Post<Token>("oauth/token", new
            {
                code,
                grant_type = "authorization_code",
                redirectUrl
            }, null, true);

            return result;
        }

        /// <summary>
        /// Same flow as GetTokenFromCode, but with the refresh_token grant. The body keys are
        /// refreshToken, grant_type and redirectUrl, exactly as named in the anonymous object.
        /// </summary>
        public  OpenBankingResult<Token> RefreshToken(string refreshToken, string redirectUrl)
        {
            if (!_config.IsValid()) { return OpenBankingResult<Token>.InvalidConfig(); }

            var result = Post<Token>("oauth/token", new
            {
                refreshToken,
                grant_type = "refresh_token",
                redirectUrl,
               
            }, null, true);

            return result;
        }


        /// <summary>
        /// When contentId is not blank, the incoming request is discarded and a connect URL is
        /// rebuilt with &amp;consentId appended. Otherwise request is returned unchanged.
        /// </summary>
        private string EnrichConsent(string contentId, string request, string redirectUrl)
        {
            if (!string.IsNullOrWhiteSpace(contentId))
            {
                if (!string.IsNullOrWhiteSpace(contentId))
                {
                    request = $"{_config.BaseUrl}oauth/connect?client_id={_config.ClientId}&" +
                              $"redirect_uri={redirectUrl}&response_type=code";
                    request += $"&consentId={contentId}";
                }
            }
            return request;
        }

        /// <summary>
        /// Reads consentId from a JSON access-token body; malformed JSON yields an empty string
        /// instead of an exception.
        /// </summary>
        private string GetConsentFromToken(string accessTokenJson)
        {
            try
            {
                return JsonConvert.DeserializeObject<AccessToken>(accessTokenJson).consentId;
            }
            catch (JsonException)
            {
                return "";
            }

        }

        /// <summary>
        /// Builds the connect URL locally, without any HTTP call, and returns it with an empty
        /// correlation id. A non-blank email wins over consentId, so when both are given only the
        /// email is appended.
        /// </summary>
        public virtual OpenBankingResult<string> GetAuthUrl(string email, string consentId, string redirectUrl)
        {


            if (!_config.IsValid()) { return OpenBankingResult<string>.InvalidConfig(); }

           

            string request;
            if (!string.IsNullOrWhiteSpace(email))
            {
                request =  $"{_config.BaseUrl}oauth/connect?client_id={_config.ClientId}&" +
                                          $"redirect_uri={redirectUrl}&response_type=code";
                request += $"&email={email}";
            }
            else
            {
                request =  $"{_config.BaseUrl}oauth/connect?client_id={_config.ClientId}&" +
                                          $"redirect_uri={redirectUrl}&response_type=code";
                // A null consentId leaves the plain URL. A whitespace-only consentId reaches
                // EnrichConsent, which then returns the plain URL unchanged.
                if (consentId != null)
                {
                    request = EnrichConsent(consentId, request, redirectUrl);
                }
            }

            return OpenBankingResult<string>.Ok(request, "");
        }

        /// <summary>
        /// Sends a bearer-only GET without checking the config first. A failure is forwarded as it
        /// came from Execute, and success returns the Accounts list exactly as deserialized.
        /// </summary>
        public virtual OpenBankingResult<IEnumerable<Account>> GetAccounts(string accessToken)
        {
            var request = new RestRequest("accounts", Method.GET);

          

            var resultSet = Execute<AccountsResponse>(request, accessToken, false);
            if (!resultSet.Success)
            {
                return OpenBankingResult<IEnumerable<Account>>.Fail(resultSet);
            }

            return OpenBankingResult<IEnumerable<Account>>.Ok(resultSet.ReturnValue.Accounts, resultSet.CorrelationId);
        }
        public OpenBankingResult<Account> GetAccountPerId(string accountId, string accessToken)
        {
            // accountId is placed directly into the resource path.
            var request = new RestRequest($"accounts/{accountId}", Method.GET);
           

            var resultSet = Execute<Account>(request, accessToken, false);
      
            if (!resultSet.Success)
            {
                return OpenBankingResult<Account>.Fail(resultSet);
            }

            // A 200 whose body deserializes to null, such as an empty body, is reported as a 404
            // failure with empty code and description, keeping the correlation id.
            if (resultSet.ReturnValue == null)
            {
                return OpenBankingResult<Account>.Fail("","", 404, resultSet.CorrelationId);
            }
            return OpenBankingResult<Account>.Ok(resultSet.ReturnValue, resultSet.CorrelationId);
        }

        
        /// <summary>
        /// Posts culture and redirectUrl to update. The bool is formatted by its own ToString, so
        /// the query reads fullSync=True or fullSync=False.
        /// </summary>
        public OpenBankingResult<UpdateConnectionsResponse> ManualSynchronization(string accessToken, string redirectUrl, string culture = "da", bool fullSync = false)
        {
            var result = Post<UpdateConnectionsResponse>($"update?fullSync={fullSync}", 
                new UpdateConnectionsRequest(culture, redirectUrl), accessToken, false);
            if (result.Success)
            {
                return OpenBankingResult<UpdateConnectionsResponse>.Ok(result.ReturnValue, result.CorrelationId);
            }
            else
            {
                return OpenBankingResult<UpdateConnectionsResponse>.Fail(result);
            }
        }

        /// <summary>
        /// Pages through the transaction query for one account and date range, concatenating every
        /// page into one list. Any failed page discards the pages already gathered and returns that
        /// failure instead.
        /// </summary>
        public OpenBankingResult<IEnumerable<Transaction>> GetTransactions(string accountId, string accessToken, string fromDateTime, string toDateTime)
        {
            string pagingToken;

            // Page size sent as count with every request.
            const int count = 250;
            var dateRange = $"{fromDateTime}/{toDateTime}";

            var returnValue = new List<Transaction>();
            // Each successful page appends " / " and its correlation id. For example, two pages
            // give " / |id1. / |id2.", which becomes the returned correlation string.
            string correlations = "";

            // The first request has no pagingToken. Later requests add the token returned by the
            // previous page.
            var initialResult = Post<TransactionResponse>($"accounts/{accountId}/transactions/query?showNagMigrationDetails=true", new { dateRange, count }, accessToken, false);
            if (initialResult.Success)
            {
                returnValue.AddRange(initialResult.ReturnValue.Transactions);
                correlations += $" / {initialResult.CorrelationId}";
            }
            else
            {
                return OpenBankingResult<IEnumerable<Transaction>>.Fail(initialResult);
            }

            pagingToken = initialResult.ReturnValue.PagingToken;

            // Get the rest...
            int runCount = 1;
            // runCount counts requests including the first, so at most 100 requests are made, or
            // 25,000 transactions at 250 each. Reaching the cap returns Ok with what has been
            // collected, even if a token remains.
            while (!string.IsNullOrEmpty(pagingToken) && runCount < 100) // Hard limiter, just to be sure...
            {
                runCount++;
                var iterationResult = Post<TransactionResponse>($"accounts/{accountId}/transactions/query?showNagMigrationDetails=true", new { dateRange, pagingToken, count }, accessToken, false);
                if (iterationResult.Success)
                {
                    returnValue.AddRange(iterationResult.ReturnValue.Transactions);
                    correlations += $" / {iterationResult.CorrelationId}";
                }
                else
                {
                    return OpenBankingResult<IEnumerable<Transaction>>.Fail(iterationResult);
                }
                pagingToken = iterationResult.ReturnValue.PagingToken;
            }


            return OpenBankingResult<IEnumerable<Transaction>>.Ok(returnValue, correlations);
        }

        /// <summary>
        /// Posts body as JSON. secretsOn defaults to false here, unlike Execute, so callers only
        /// get Basic credentials when they ask for them.
        /// </summary>
        protected OpenBankingResult<T> Post<T>(string resource, object body, string accessToken, bool secretsOn = false) where T : new()
        {
            var request = new RestRequest(resource, Method.POST)
            {
                RequestFormat = DataFormat.Json
            };
            request.AddJsonBody(body);
            return Execute<T>(request, accessToken, secretsOn);
        }

        /// <summary>
        /// UTF-8 encodes then Base64 encodes the text. It is used to build the Basic credential
        /// from client id and secret joined by a colon.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Runs one request and maps the HTTP outcome to an OpenBankingResult. Headers are added in
        /// this order: Basic credentials when secretsOn is set, JSON content type, a bearer token
        /// when one is given, then the correlation id.
        /// </summary>
        protected OpenBankingResult<T> Execute<T>(RestRequest request, string accessToken, bool secretsOn = true) where T : new()
        {
            var client = _createRestClient();
            client.BaseUrl = new Uri(_config.BaseUrl);
            // The correlation id has the form "|" + GUID + ".". It is sent as a header, passed to
            // every tracer call and returned in the result.
            var correlationId = $"|{Guid.NewGuid()}.";
            request.RequestFormat = DataFormat.Json;
            if (secretsOn)
            {
                request.AddHeader("Authorization", "Basic " + Base64Encode(_config.ClientId + ":" + _config.GetClientSecret()));
            }
            request.AddHeader("Content-Type", "application/json");
            if (!string.IsNullOrEmpty(accessToken))
            {
                request.AddHeader("Authorization", "Bearer " + accessToken);
            }
            request.AddHeader("X-Correlation-Id", correlationId);

            // TryTo and Trace are both reported before the request is sent, so they are recorded
            // even if Execute throws.
            _tracer.TryTo(request.Method.ToString(), request.Resource, _config.BaseUrl, correlationId);

            _tracer.Trace(request.Method.ToString(), request.Resource, _config.BaseUrl, correlationId);
            var response = client.Execute(request);

            // Only 200 counts as success; other 2xx codes are handled as failures too. The body is
            // handed to the tracer and then parsed for error fields.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                _tracer.Error(request.Method.ToString(), request.Resource, $"{response.StatusCode}", response.Content, correlationId);
                var errorCode = GetErrorCodeFromJson(response.Content);
                var errorDescription = GetErrorDescriptionFromJson(response.Content);
                var errors = GetErrorsFromJson(response.Content);
                return OpenBankingResult<T>.Fail(errorCode, errorDescription, errors, (int)response.StatusCode, correlationId);
            }

            // With secretsOn set the tracer receives an empty string instead of the body, so token
            // responses never reach it.
            _tracer.TraceContent(request.Method.ToString(), request.Resource ?? "", secretsOn ? "" : response.Content ?? "", correlationId);
            _tracer.Success(request.Method.ToString(), request.Resource, _config.BaseUrl, correlationId);
            // A null body becomes an empty string. Deserializing that yields null, which
            // GetAccountPerId turns into a 404.
            return OpenBankingResult<T>.Ok(JsonConvert.DeserializeObject<T>(response.Content ?? string.Empty), correlationId);

        }

        /// <summary>
        /// Returns the error field of an error body, or an empty string when the body is empty,
        /// malformed, the literal null, or lacks the field.
        /// </summary>
        private string GetErrorCodeFromJson(string content)
        {
            try
            {
                if (string.IsNullOrEmpty(content))
                {
                    return "";
                }

                var json = JsonConvert.DeserializeObject<ErrorResponce>(content);
                return json.Error ?? "";
            }
            catch (NullReferenceException)
            {
                return "";
            }
            catch (JsonReaderException)
            {
                return "";
            }
            catch (JsonException)
            {
                return "";
            }
        }

        /// <summary>
        /// Same lenient parsing as GetErrorCodeFromJson, returning the errors array or an empty
        /// list, never null.
        /// </summary>
        private List<string> GetErrorsFromJson(string content)
        {
            try
            {
                if (string.IsNullOrEmpty(content))
                {
                    return new List<string>();
                }

                var json = JsonConvert.DeserializeObject<ErrorResponce>(content);
                return json.Errors ?? new List<string>();
            }
            catch (NullReferenceException)
            {
                return new List<string>();
            }
            catch (JsonReaderException)
            {
                return new List<string>();
            }
            catch (JsonException)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Takes error_description first and, when that is empty, falls back to the details field.
        /// For example, {"error":"x","details":"y"} yields "y", and a body with neither field
        /// yields an empty string.
        /// </summary>
        private string GetErrorDescriptionFromJson(string content)
        {
            try
            {
                if (string.IsNullOrEmpty(content))
                {
                    return "";
                }

                var json = JsonConvert.DeserializeObject<ErrorResponce>(content);
                var description = json.ErrorDescription;
                if (string.IsNullOrEmpty(description))
                {
                    var jsonTransactions = JsonConvert.DeserializeObject<ErrorResponceTransactions>(content);
                    description = jsonTransactions.ErrorDescription;
                }

                return description ?? "";
            }
            catch (NullReferenceException)
            {
                return "";
            }
            catch (JsonReaderException)
            {
                return "";
            }
            catch (JsonException)
            {
                return "";
            }
        }
    }

    /// <summary>
    /// Same shape as UpdateConnectionsRequest but without JsonProperty names, so Newtonsoft would
    /// write the keys as Culture and RedirectUrl.
    /// </summary>
    public class UpdateRequest
    {
        public UpdateRequest(string culture, string redirectUrl)
        {
            Culture = culture;
            RedirectUrl = redirectUrl;
        }

        public string Culture { get; }

        public string RedirectUrl { get; }

    }
}
