namespace ModuleCallerToolbox.Entities.Models
{
    /// <summary>
    /// Result of a save on the module service
    /// </summary>
    public class ResultMessage
    {
        public bool Result { get; set; }
    }

    /// <summary>
    /// A plugin report of a customer
    /// </summary>
    public class PluginLogResultMessage
    {
        public bool Valid { get; set; }
    }

    /// <summary>
    /// A log message for the Infoservice
    /// </summary>
    public class LogMessage
    {
    }
}
