namespace ModuleCallerToolbox.Entities.Models
{
    // The services pass these to and from the module service as json; neither they nor the program read
    // a member of them.

    /// <summary>
    /// A download of a module
    /// </summary>
    public class DownloadModel
    {
    }

    /// <summary>
    /// Information of a plugin
    /// </summary>
    public class PluginInfoModel
    {
    }

    /// <summary>
    /// Request for a version of a plugin
    /// </summary>
    public class VersionRequest
    {
    }

    /// <summary>
    /// News posted on the download site
    /// </summary>
    public class News
    {
    }

    /// <summary>
    /// News information of a customer
    /// </summary>
    public class NotifikationInfo
    {
    }

    /// <summary>
    /// A product on the download site
    /// </summary>
    public class DsDownloadSiteModel
    {
    }
}
