using KonvToolbox;
using ModuleCallerToolbox.Entities;
using ModuleCallerToolbox.Models;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace ModuleCallerToolbox.Base
{
    /// <summary>
    /// Base of every service: sends JSON requests to the module service with the client's keys in the headers
    /// </summary>
    public abstract class HttpCaller
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly SecureValues _secureValues;

        /// <param name="secureValues">Securevalues object containing needed authentication/customer data</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        protected HttpCaller(SecureValues secureValues, string baseAddress = null)
        {
            _secureValues = secureValues;
            BaseAddress = baseAddress ?? Constants.WebsiteUri;
        }

        /// <param name="apiKey">Apikey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientKey">Clientkey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientSecret">Clientsecret. This is fetched from Moduleservice endpoint</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        protected HttpCaller(string apiKey, string clientKey, string clientSecret, string baseAddress = null)
            : this(new SecureValues(apiKey, clientKey, clientSecret, 0, null), baseAddress)
        {
        }

        /// <summary>
        /// The uri of the module service that every url is relative to
        /// </summary>
        public string BaseAddress { get; }

        /// <summary>
        /// True on the Valdafen domain, unless the validation is forced
        /// </summary>
        protected bool IsValdafenDomain(bool forceValidation)
        {
            return !forceValidation && AdHelper.IsValdafenDomain();
        }

        /// <returns>The answer, or default when the service has nothing (not found or no content)</returns>
        /// <exception cref="HttpRequestException">The service answered with another error</exception>
        protected async Task<T> GetAsync<T>(string url)
        {
            using (var response = await SendAsync(HttpMethod.Get, url, null))
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                    return default;
                return await ReadAsync<T>(response);
            }
        }

        /// <param name="body">Sent as it is when it is HttpContent, else as json</param>
        /// <exception cref="HttpRequestException">The service answered with an error</exception>
        protected async Task<T> PostAsync<T>(string url, object body)
        {
            using (var response = await SendAsync(HttpMethod.Post, url, body))
                return await ReadAsync<T>(response);
        }

        /// <param name="body">Sent as it is when it is HttpContent, else as json</param>
        /// <exception cref="HttpRequestException">The service answered with an error</exception>
        protected async Task<T> PutAsync<T>(string url, object body)
        {
            using (var response = await SendAsync(HttpMethod.Put, url, body))
                return await ReadAsync<T>(response);
        }

        /// <exception cref="HttpRequestException">The service answered with an error</exception>
        protected async Task DeleteAsync(string url)
        {
            using (var response = await SendAsync(HttpMethod.Delete, url, null))
                response.EnsureSuccessStatusCode();
        }

        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string url, object body)
        {
            // The url is joined to the base address as text: under Mono a relative url that starts
            // with "/" would otherwise become a file path.
            var request = new HttpRequestMessage(method,
                new Uri(BaseAddress.TrimEnd('/') + "/" + url.TrimStart('/')));
            request.Headers.Add("ApiKey", _secureValues.ApiKey);
            request.Headers.Add("ClientKey", _secureValues.ClientKey);
            request.Headers.Add("ClientSecret", _secureValues.ClientSecret);
            if (body != null)
                request.Content = body as HttpContent ??
                                  new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8,
                                      "application/json");
            using (request)
                return await Client.SendAsync(request);
        }

        private static async Task<T> ReadAsync<T>(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            var text = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrWhiteSpace(text))
                return default;
            // A plain text answer is taken as it is where a string is asked for
            if (typeof(T) == typeof(string) && !text.TrimStart().StartsWith("\""))
                return (T)(object)text;
            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}
