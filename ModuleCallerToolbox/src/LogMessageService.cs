using Flurl;
using ModuleCallerToolbox.Base;
using ModuleCallerToolbox.Entities.Models;
using ModuleCallerToolbox.Models;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace ModuleCallerToolbox
{
    /// <summary>
    /// Service used for interacting with LogMessage URL's
    /// </summary>
    public class LogMessageService : HttpCaller
    {
        /// <summary>
        /// Stored from the constructor; no method in this class reads it.
        /// </summary>
        private SecureValues _secureValues { get; }

        /// <param name="secureValues">Securevalues object containing needed authentication/customer data</param>
        /// <param name="baseAddress">Baseuri, if null then service defaults to real site uri</param>
        public LogMessageService(SecureValues secureValues, string baseAddress = null) : base(secureValues,
            baseAddress)
        {
            _secureValues = secureValues;
        }

        /// <param name="apiKey">Apikey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientKey">Clientkey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientSecret">Clientsecret. This is fetched from Moduleservice endpoint</param>
        /// <param name="serviceNr">Servicenumber, identifier for the customer/user</param>
        /// <param name="customerNr">Customernumber, identifier for the customer/user</param>
        /// <param name="baseAddress">Baseuri, if null then service defaults to real site uri</param>
        public LogMessageService(string apiKey, string clientKey, string clientSecret, int serviceNr,
            string customerNr, string baseAddress = null) : this(
            new SecureValues(apiKey, clientKey, clientSecret, serviceNr, customerNr), baseAddress)
        {
        }

        /// <summary>
        /// Posts a message to the Infoservice via the webservice
        /// </summary>
        /// <param name="logMessage">Logmessage containing information regarding the log</param>
        /// <returns>Boolean value indicating whether or not the message was posted</returns>
        public async Task<bool> PostMessage(LogMessage logMessage)
        {
            try
            {
                // Only an HttpRequestException from the POST triggers a second attempt with PUT to
                // "Log/Post". Other exceptions, and any failure of the PUT, reach the caller.
                return await PostAsync<bool>("Log/PostMessage", logMessage);
            }
            catch (HttpRequestException)
            {
                return await PutAsync<bool>("Log/Post", logMessage);
            }
        }

    
        /// <summary>
        ///     Retrieves the status of a specified program.
        /// </summary>
        /// <param name="type">
        ///     0 - Normal drift
        ///     1 - Systemfejl
        ///     2 - Indsamling
        ///     3 - Planlagt vedligehold
        /// </param>
        /// <param name="programCode">Program code of the program</param>
        /// <returns>The status text of the program</returns>
        public async Task<string> GetStatus(int type, int programCode)
        {
            // The property names become the query keys, for example
            // "Log/GetStatus?type=1&programCode=42". CustomerService calls the same route with the
            // lowercase key "programcode".
            var getStatusUrl = "Log/GetStatus".SetQueryParams(new
            {
                type,
                programCode
            });
            // Unlike GetProgramKundeInfo, a null reply throws InvalidOperationException instead of
            // falling back to a default text.
            return await GetAsync<string>(getStatusUrl)
                   ?? throw new InvalidOperationException("Could not get response");
        }
    }
}
