namespace ModuleCallerToolbox.Helpers
{
    /// <summary>
    /// The license key of a license file, computed by the maker's key library
    /// </summary>
    public static class KeyValidator
    {
        public static string EnCryptString(string customer, string serviceNo, string programCode)
        {
            return KeyFileValidator.KeyValidator.EnCryptString(customer, serviceNo, programCode);
        }
    }
}
