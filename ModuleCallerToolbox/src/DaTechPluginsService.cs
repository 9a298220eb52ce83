using System.Collections.Generic;
using System.Threading.Tasks;
using Flurl;
using ModuleCallerToolbox.Base;
using ModuleCallerToolbox.Entities.Models;
using ModuleCallerToolbox.Models;

namespace ModuleCallerToolbox
{
    /// <summary>
    /// Service used for interacting with plugin URL's
    /// </summary>
    public class DaTechPluginsService : HttpCaller
    {
        /// <summary>
        /// Holds the customer and service numbers that ReadPluginsByRequest and GetAllPlugins add
        /// to their queries.
        /// </summary>
        private readonly SecureValues _secureValues;

        public DaTechPluginsService(SecureValues secureValues, string baseAddress = null) : base(secureValues,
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
        public DaTechPluginsService(string apiKey, string clientKey, string clientSecret, int serviceNr,
            string customerNr, string baseAddress = null)
            : this(new SecureValues(apiKey, clientKey, clientSecret, serviceNr, customerNr), baseAddress)
        {
        }

        /// <summary>
        /// Retrieves information of one plugin by plugincode
        /// </summary>
        /// <param name="programCode">The pluginCode of the plugin</param>
        /// <returns>PluginInfoModel</returns>
        public async Task<PluginInfoModel> GetPlugin(int programCode)
        {
            // SetQueryParams uses the property name as the query key, so renaming the local
            // variable changes the key. For example, 42 gives "DaTech/GetPlugin?programCode=42".
            var getPlugin = "DaTech/GetPlugin".SetQueryParams(new
            {
                programCode
            });

            // There is no fallback here. A null reply reaches the caller as null, unlike the list
            // methods below.
            return await GetAsync<PluginInfoModel>(getPlugin);
        }

        /// <summary>
        /// Retrieves information of one or multiple plugins by request
        /// </summary>
        /// <param name="request">List of version requests if not specified on version requests, the latest version is returned for plugin</param>
        /// <returns>IEnumerable of PluginInfoModel</returns>
        public async Task<IEnumerable<PluginInfoModel>> ReadPluginsByRequest(
            IEnumerable<VersionRequest> request = null)
        {
            // Customer and service numbers go in the query, while the version requests go in the
            // body.
            var readPluginsByRequestUrl = "DaTech/ReadPluginsByRequest".SetQueryParams(new
            {
                customerNo = _secureValues.CustomerNo,
                serviceNo = _secureValues.ServiceNo
            });

            // A null request is posted as an empty list, so a body is always sent. A null reply
            // becomes an empty list, so callers never receive null.
            return await PostAsync<IEnumerable<PluginInfoModel>>(readPluginsByRequestUrl,
                       request ?? new List<VersionRequest>()) ??
                   new List<PluginInfoModel>();
        }

        /// <summary>
        /// Retrieves information on all core plugins
        /// </summary>
        /// <returns>IEnumerable containing core plugins</returns>
        public async Task<IEnumerable<PluginInfoModel>> GetCorePlugins()
        {
            // This is the only plugin call without customer or service numbers. A null reply gives
            // an empty list.
            return await GetAsync<IEnumerable<PluginInfoModel>>("/DaTech/GetCorePlugins") ??
                   new List<PluginInfoModel>();
        }

        /// <summary>
        /// Retrieves information on all plugins depending on license
        /// </summary>
        /// <returns>IEnumerable containing licensed plugins</returns>
        public async Task<IEnumerable<PluginInfoModel>> GetAllPlugins()
        {
            // Same null handling as GetCorePlugins, but the server is told which customer and
            // service to filter by.
            return await GetAsync<IEnumerable<PluginInfoModel>>(
                       "DaTech/GetAllPlugins".SetQueryParams(new
                       {
                           customerNo = _secureValues.CustomerNo,
                           serviceNo = _secureValues.ServiceNo
                       })) ??
                   new List<PluginInfoModel>();
        }
    }
}
