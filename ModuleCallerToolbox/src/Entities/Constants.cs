using System.Configuration;

namespace ModuleCallerToolbox.Entities
{
    public static class Constants
    {
        /// <summary>
        /// Uri of the module service. The appSetting "ModuleServiceUrl" in the program's .config points it
        /// elsewhere, e.g. at a module service on this machine.
        /// </summary>
        public static string WebsiteUri =>
            ConfigurationManager.AppSettings["ModuleServiceUrl"] ?? "https://downloads.vendor.example/downloadsite";
    }
}
