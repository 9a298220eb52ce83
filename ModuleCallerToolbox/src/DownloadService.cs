using Flurl;
using ModuleCallerToolbox.Base;
using ModuleCallerToolbox.Entities.Models;
using ModuleCallerToolbox.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ModuleCallerToolbox
{
    /// <summary>
    /// Service used for interacting with download URL's
    /// </summary>
    public class DownloadService : HttpCaller, IDownloadService
    {
        /// <summary>
        /// This is the first path segment of every URL in this class. AppendPathSegment joins the
        /// action with a slash, for example "Download/GetAll".
        /// </summary>
        private const string ControllerName = "Download";

        /// <param name="apiKey">Apikey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientKey">Clientkey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientSecret">Clientsecret. This is fetched from Moduleservice endpoint</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        public DownloadService(string apiKey, string clientKey, string clientSecret,
            string baseAddress = null) : base(apiKey, clientKey,
            clientSecret, baseAddress)
        {
        }

        /// <param name="secureValues">Securevalues object containing needed authentication/customer data</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        public DownloadService(SecureValues secureValues, string baseAddress = null) : base(secureValues,
            baseAddress)
        {
        }

        /// <summary>
        /// Gets all downloads in the database
        /// </summary>
        /// <returns>DownloadModel</returns>
        public async Task<IEnumerable<DownloadModel>> GetDownloads()
        {
            // The query is empty, so this asks for every download regardless of program or
            // interface.
            var url = ControllerName
                .AppendPathSegment("GetAll");

            // A null reply yields an empty list, so callers can enumerate without a null check.
            return await GetAsync<IEnumerable<DownloadModel>>(url) ?? new List<DownloadModel>();
        }

        /// <summary>
        /// Retrieves latest version of the download path for a specified module
        /// </summary>
        /// <param name="interfaceName">Interface of the module</param>
        /// <param name="programCode">Program Code of the module</param>
        /// <param name="versionInfo">Optional: Version of the module</param>
        /// <returns>DownloadModel</returns>
        /// <exception cref="System.NullReferenceException"></exception>
        public async Task<DownloadModel> GetProgramDownloadByProgramCodeAndInterfaceName(int programCode,
            string interfaceName, string versionInfo = null)
        {
            // With Flurl's default handling, a null versionInfo is left out of the query rather
            // than sent empty. For example, 7 and "X" give
            // "Download/GetDownloadByProgramCodeAndInterfaceName?programCode=7&interfaceName=X".
            Url url = ControllerName
                .AppendPathSegment("GetDownloadByProgramCodeAndInterfaceName")
                .SetQueryParams(new
                {
                    programCode,
                    interfaceName,
                    versionInfo
                });

            // A missing download is an error here. A null reply throws NullReferenceException
            // naming both keys, while the list methods return an empty list instead.
            return await GetAsync<DownloadModel>(url) ??
                   throw new System.NullReferenceException(
                       $"Download with ProgramCode {programCode} and Interface {interfaceName} was not found.");
        }

        /// <summary>
        /// Retrieves all downloads with the specified interface
        /// </summary>
        /// <param name="interfaceName">Interface of the module</param>
        /// <returns>IEnumerable list of downloadModel</returns>
        public async Task<IEnumerable<DownloadModel>> GetAllByInterfaceName(string interfaceName)
        {
            // interfaceName is sent under the key "interfaceName"; a null name drops the parameter
            // from the query.
            Url url = ControllerName
                .AppendPathSegment("GetAllByInterfaceName")
                .SetQueryParams(new
                {
                    interfaceName
                });

            return await GetAsync<IEnumerable<DownloadModel>>(url) ?? new List<DownloadModel>();
        }

        /// <summary>
        ///  Retrieves all downloads with the specified program code and optional version
        /// </summary>
        /// <param name="programCode">Program code identifier of thew module</param>
        /// <param name="versionInfo">Optional: Version of the module</param>
        /// <returns>IEnumerable list of downloadmodel</returns>
        public async Task<IEnumerable<DownloadModel>> GetAllByProgramCode(int programCode,
            string versionInfo = null)
        {
            // The route segment is GetByProgramCode. Keep it in step with the server route, not
            // with this method's name.
            Url url = ControllerName
                .AppendPathSegment("GetByProgramCode")
                .SetQueryParams(new
                {
                    programCode,
                    versionInfo
                });

            // A null reply becomes an empty list, as in the other list methods.
            return await GetAsync<IEnumerable<DownloadModel>>(url) ?? new List<DownloadModel>();
        }
    }
}
