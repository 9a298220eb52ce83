using System.Collections.Generic;

namespace ModuleCallerToolbox.Entities.Models
{
    /// <summary>
    /// Answer of a license check
    /// </summary>
    public class LicenseResult
    {
        public bool IsValid { get; set; }

        public string Data { get; set; }
    }

    /// <summary>
    /// Answer of the version 4 license check, with the program's settings for the license
    /// </summary>
    public class LicenseResultV4
    {
        public bool IsValid { get; set; }

        public string Data { get; set; }

        /// <summary>
        /// Version that the license is for, or null
        /// </summary>
        public string VersionInfo { get; set; }

        /// <summary>
        /// "clientId|secret" of the open banking client
        /// </summary>
        public string LicensData { get; set; }

        public IEnumerable<PropertyModelDb> Properties { get; set; } = new List<PropertyModelDb>();
    }

    /// <summary>
    /// One setting of the program, named by TypeName
    /// </summary>
    public class PropertyModelDb
    {
        public string TypeName { get; set; }

        public string Value { get; set; }
    }
}
