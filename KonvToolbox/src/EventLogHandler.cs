using System.Diagnostics;

namespace KonvToolbox
{
    public static class EventLogHandler
    {
        /// <summary>
        /// Writes one entry under the source, creating the source in the given log when it does
        /// not exist yet.
        /// </summary>
        public static void WriteToEventLog(string source, string log, string message, EventLogEntryType type)
        {
            if (!EventLog.SourceExists(source))
            {
                EventLog.CreateEventSource(source, log);
            }
            EventLog.WriteEntry(source, message, type);
        }
    }
}
