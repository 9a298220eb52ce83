using ModuleCallerToolbox.Base;
using ModuleCallerToolbox.Entities.Models;
using ModuleCallerToolbox.Models;
using System;
using System.Threading.Tasks;

namespace ModuleCallerToolbox
{
    /// <summary>
    /// Service used for logging the usage of a program on the module service
    /// </summary>
    public class PluginUsageService : HttpCaller
    {
        private readonly SecureValues _secureValues;

        /// <param name="secureValues">Securevalues object containing needed authentication/customer data</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        public PluginUsageService(SecureValues secureValues, string baseAddress = null) : base(secureValues,
            baseAddress)
        {
            _secureValues = secureValues;
        }

        /// <param name="apiKey">Apikey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientKey">Clientkey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientSecret">Clientsecret. This is fetched from Moduleservice endpoint</param>
        /// <param name="serviceNr">Servicenumber, identifier for the customer/user</param>
        /// <param name="customerNr">Customernumber, identifier for the customer/user</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        public PluginUsageService(string apiKey, string clientKey, string clientSecret, int serviceNr,
            string customerNr, string baseAddress = null)
            : this(new SecureValues(apiKey, clientKey, clientSecret, serviceNr, customerNr), baseAddress)
        {
        }

        /// <summary>
        /// Logs one use of a program for the customer
        /// </summary>
        /// <param name="programCode">Program code of the program</param>
        /// <param name="logType">The kind of use</param>
        /// <param name="logKey">Key of what was used, e.g. a hash of the bank account</param>
        /// <param name="userInit">Initials of the user</param>
        /// <param name="date">Time of the use</param>
        /// <returns>ResultMessage with the result of the log</returns>
        public async Task<ResultMessage> LogUsageAsync(int programCode, int logType, string logKey,
            string userInit, DateTime date)
        {
            var usage = new
            {
                customerNo = _secureValues.CustomerNo,
                serviceNo = _secureValues.ServiceNo,
                programCode,
                logType,
                logKey,
                userInit,
                date
            };

            return await PostAsync<ResultMessage>("PluginUsage/Post", usage) ??
                   new ResultMessage { Result = false };
        }
    }
}
