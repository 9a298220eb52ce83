using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using ModuleCallerToolbox.Base;
using ModuleCallerToolbox.Entities;
using ModuleCallerToolbox.Models;

namespace ModuleCallerToolbox
{
    /// <summary>
    ///     Service used for interacting with EncryptionService URL's
    /// </summary>
    public class EncryptionService : HttpCaller
    {
        private readonly SecureValues _secureValues;
        /// <summary>
        /// EncryptData and DecryptData build their own requests and need the root address. Null
        /// means Constants.WebsiteUri is used.
        /// </summary>
        private readonly string _baseAddress;

        public EncryptionService(SecureValues secureValues, string baseAddress = null)
            : base(secureValues, baseAddress)
        {
            _secureValues = secureValues;
            _baseAddress = baseAddress;
        }

        /// <param name="apiKey">Apikey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientKey">Clientkey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientSecret">Clientsecret. This is fetched from Moduleservice endpoint</param>
        /// <param name="serviceNr">Servicenumber, identifier for the customer/user</param>
        /// <param name="customerNr">Customernumber, identifier for the customer/user</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        public EncryptionService(string apiKey, string clientKey, string clientSecret, int serviceNr,
            string customerNr, string baseAddress = null)
            : this(new SecureValues(apiKey, clientKey, clientSecret, serviceNr, customerNr), baseAddress)
        {
        }

        /// <summary>
        /// Reads an encrypted string and decrypts it. Only usable when working via cloud connector
        /// </summary>
        /// <param name="input">Encryted data</param>
        /// <returns>Decrypted string</returns>
        /// <exception cref="Exception"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        public async Task<string> DecryptString(string input)
        {
            // Empty input is rejected as well as null, before any request is made. Both cases
            // throw ArgumentNullException.
            if (string.IsNullOrEmpty(input)) 
                throw new ArgumentNullException(nameof(input), 
                    $"{nameof(input)} may not be null or empty");

            // The input is URL-encoded because it may contain characters with meaning in a query,
            // such as & or +. A null reply throws rather than returning null.
            return await GetAsync<string>(
                       $"/Encryption/DecryptConnection?connection=" +
                       $"{HttpUtility.UrlEncode(input)}" +
                       $"&ClientKey={_secureValues.ClientKey}" +
                       $"&ClientSecret={_secureValues.ClientSecret}") 
                    ?? throw new Exception("Moduleservice couldn't process your request");
        }

        /// <summary>
        /// Reads a string and encrypts it. Only usable when working via cloud connector
        /// </summary>
        /// <param name="input">Data to be encrypted</param>
        /// <returns>Encrypted string</returns>
        /// <exception cref="Exception"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        public async Task<string> EncryptString(string input)
        {
            // Same input rule as DecryptString.
            if (string.IsNullOrEmpty(input)) 
                throw new ArgumentNullException(nameof(input), 
                    $"{nameof(input)} may not be null or empty");

            // Same query shape as DecryptString; only the action name differs.
            return await GetAsync<string>(
                       $"/Encryption/EncryptConnection?connection=" +
                       $"{HttpUtility.UrlEncode(input)}" +
                       $"&ClientKey={_secureValues.ClientKey}" +
                       $"&ClientSecret={_secureValues.ClientSecret}") 
                    ?? throw new Exception("Moduleservice couldn't process your request");
        }

        /// <summary>
        /// Sends a string in a body to the site to be encrypted, with the clientkey and clientsecret in the header
        /// </summary>
        /// <param name="input">Data to be encrypted</param>
        /// <returns>A string of the encrypted data</returns>
        /// <exception cref="Exception"></exception>
        public async Task<string> EncryptData(string input)
        {
            // Same input rule as the query-based methods.
            if (string.IsNullOrEmpty(input)) 
                throw new ArgumentNullException(nameof(input), 
                    $"{nameof(input)} may not be null or empty");

            // This request is built outside HttpCaller. Key and secret travel as headers, and the
            // input goes in the body instead of the query.
            var client = new HttpClient();
            // The trailing slash is trimmed before the path is added, so a base address ending in
            // "/" does not produce "//Encryption".
            var request = new HttpRequestMessage(HttpMethod.Post,
                new Uri($"{(_baseAddress ?? Constants.WebsiteUri.ToString()).TrimEnd('/')}/Encryption/EncryptData") ??
                throw new Exception("Moduleservice couldn't process your request"))
            {
                Content = new StringContent(input),
            };

            // These header names must match what the server reads, since no other credentials are
            // attached to this request.
            request.Headers.Add("ClientKey", _secureValues.ClientKey);
            request.Headers.Add("ClientSecret", _secureValues.ClientSecret);
            var response = await client.SendAsync(request);
            // A non-success status throws HttpRequestException, so an error body is never returned
            // as if it were encrypted data.
            response.EnsureSuccessStatusCode();
            // The body is returned exactly as read.
            return await response.Content.ReadAsStringAsync() ??
                   throw new Exception("Moduleservice couldn't process your request");
        }

        /// <summary>
        /// Sends an encrypted string in a body to the site to be decrypted, with the clientkey and clientsecret in the header
        /// </summary>
        /// <param name="input">Encryted data</param>
        /// <returns>A string of the decrypted data</returns>
        /// <exception cref="Exception"></exception>
        public async Task<string> DecryptData(string input)
        {
            // Same input rule as EncryptData.
            if (string.IsNullOrEmpty(input))
                throw new ArgumentNullException(nameof(input),
                    $"{nameof(input)} may not be null or empty");

            // This mirrors EncryptData, with the same header credentials and slash trimming.
            var client = new HttpClient();

            // Only the action name differs from EncryptData.
            var request = new HttpRequestMessage(HttpMethod.Post,
                new Uri($"{(_baseAddress ?? Constants.WebsiteUri.ToString()).TrimEnd('/')}/Encryption/DecryptData") ??
                throw new Exception("Moduleservice couldn't process your request"))
            {
                Content = new StringContent(input),
            };

            request.Headers.Add("ClientKey", _secureValues.ClientKey);
            request.Headers.Add("ClientSecret", _secureValues.ClientSecret);
            var response = await client.SendAsync(request);
            // A non-success status throws before the body is read.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync() ??
                   throw new Exception("Moduleservice couldn't process your request");
        }
    }
}
