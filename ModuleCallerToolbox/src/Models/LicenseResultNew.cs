namespace ModuleCallerToolbox.Models
{
    /// <summary>
    /// Answer of the version 3 license check
    /// </summary>
    public class LicenseResultNew
    {
        public bool IsValid { get; set; }

        public string Data { get; set; }
    }
}
