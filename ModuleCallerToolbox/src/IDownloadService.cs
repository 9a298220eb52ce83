/*
 * Declares the asynchronous lookups of DownloadModel entries: all of them, or those that match a
 * program code, an interface name, or both.
 */
using ModuleCallerToolbox.Entities.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ModuleCallerToolbox
{
    /// <summary>
    /// Service used for interacting with download URL's
    /// </summary>
    public interface IDownloadService
    {
        Task<IEnumerable<DownloadModel>> GetDownloads();

        /// <summary>
        /// Gives a single entry for the pair; versionInfo is optional and can be left out.
        /// </summary>
        Task<DownloadModel> GetProgramDownloadByProgramCodeAndInterfaceName(int programCode, string interfaceName,
            string versionInfo = null);

        Task<IEnumerable<DownloadModel>> GetAllByInterfaceName(string interfaceName);

        Task<IEnumerable<DownloadModel>> GetAllByProgramCode(int programCode, string versionInfo = null);
    }
}
