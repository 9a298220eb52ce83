using ModuleCallerToolbox.Base;
using ModuleCallerToolbox.Entities.Models;
using ModuleCallerToolbox.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace ModuleCallerToolbox
{
    /// <summary>
    /// Service used for interacting with PluginLog service URL's
    /// </summary>
    public class PluginLogService : HttpCaller
    {
        private ModuleCallerToolbox.Models.SecureValues _secureValues { get; }
        public PluginLogService(SecureValues secureValues, string baseAddress = null) : base(secureValues,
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
        public PluginLogService(string apiKey, string clientKey, string clientSecret, int serviceNr,
            string customerNr, string baseAddress = null)
            : this(new SecureValues(apiKey, clientKey, clientSecret, serviceNr, customerNr), baseAddress)
        {
        }
        /// <summary>
        /// Retrieves a list of plugin reports for a customer within a specified timeframe
        /// </summary>
        /// <param name="fromDate">Specified start date</param>
        /// <param name="toDate">Specified end date</param>
        /// <returns>A list of plugin reports</returns>
        public async Task<IEnumerable<PluginLogResultMessage>> GetPluginLog(DateTime fromDate, DateTime toDate)
        {
            // On the domain no request is made, and a single entry with Valid true is returned.
            // Passing false means forceValidation cannot turn this shortcut off here.
            if(IsValdafenDomain(false)) return new List<PluginLogResultMessage>()
            {
                new PluginLogResultMessage()
                {
                    Valid = true
                }
            };

            // The "s" pattern with the invariant culture gives yyyy-MM-ddTHH:mm:ss on any machine,
            // with no time zone part, so DateTime.Kind is not sent. UrlEncode then writes each
            // colon as %3a.
            return await GetAsync<IEnumerable<PluginLogResultMessage>>(
                       "/PluginLog/Get?customerNo=" + _secureValues.CustomerNo +
                       $"&fromDate={HttpUtility.UrlEncode(fromDate.ToString("s", CultureInfo.InvariantCulture))}" +
                       $"&toDate={HttpUtility.UrlEncode(toDate.ToString("s", CultureInfo.InvariantCulture))}") ??
                   new List<PluginLogResultMessage>();
        }

        /// <summary>
        /// Logs a plugin report for a customer, this version still uses the XmlReport property
        /// </summary>
        /// <param name="pluginType">The type of the plugin module</param>
        /// <param name="xmlReport">Xml report containing the information</param>
        /// <param name="reportVersion">Detail level</param>
        /// <param name="info">Optional information</param>
        /// <param name="subinfo">Optional sub information</param>
        /// <returns>ResultMessage ending with information regarding the result of the log</returns>
        public async Task<ResultMessage> LogPluginLog(int pluginType, string xmlReport, int reportVersion,
            string info, string subinfo)
        {
            // On the domain the report is not sent, and success is returned.
            if (IsValdafenDomain(false)) return new ResultMessage() { Result = true };

            // The XML is URL-encoded before it goes into the JSON body, so the body carries the
            // encoded text, not raw XML.
            var pluginLog = new
            {
                customerNo = _secureValues.CustomerNo,
                pluginType,
                info,
                subinfo,
                xmlReport = HttpUtility.UrlEncode(xmlReport),
                reportVersion
            };

            // Sent as PUT to "/PluginLog/Post". A null reply becomes Result false.
            var json = JsonConvert.SerializeObject(pluginLog);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            return await PutAsync<ResultMessage>("/PluginLog/Post", content) ??
                   new ResultMessage { Result = false };
        }
        /// <summary>
        /// Logs a plugin report for a customer, this is a simplified version where plugin message is used as the logging method
        /// </summary>
        /// <param name="pluginType">The type of the plugin module</param>
        /// <param name="reportVersion">Detail level</param>
        /// <param name="pluginMessage">Message that contains information regarding the route of the report</param>
        /// <returns>ResultMessage ending with information regarding the result of the log</returns>
        public async Task<ResultMessage> SimplifiedPluginLog(int pluginType, int reportVersion, string pluginMessage)
        {
            // Same domain shortcut as LogPluginLog.
            if (IsValdafenDomain(false)) return new ResultMessage() { Result = true };

            // Same route as LogPluginLog, but this body carries pluginMessage and no xmlReport,
            // info or subinfo.
            var pluginLog = new
            {
                customerNo = _secureValues.CustomerNo,
                pluginType,
                pluginMessage,
                reportVersion
            };

            var json = JsonConvert.SerializeObject(pluginLog);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            // A null reply becomes Result false, as in LogPluginLog.
            return await PutAsync<ResultMessage>("/PluginLog/Post", content) ??
                   new ResultMessage { Result = false };

        }
    }
}
