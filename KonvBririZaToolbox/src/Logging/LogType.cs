namespace KonvBririZaToolbox.Logging
{
    /// <summary>
    /// Result codes of a logged synchronisation: 1 is a run that went well (errors are logged as 2).
    /// </summary>
    public enum LogType
    {
        Ok = 1
    }
}
