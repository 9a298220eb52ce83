/*
 * Writes log messages to destinations registered with AddDestinationType. The event log entry is
 * written first and the file second, and a destination with blank Data is skipped. LogDebug writes
 * to a separate data-path file, and only when SystemData's Debug flag is set. Exceptions inside
 * the writing code are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BankAfstemning.Utility.Logger;
using KonvToolbox;
using EventLogEntryType = System.Diagnostics.EventLogEntryType;

namespace BankAfstemning.Utility.Logger
{
    public class DestinationType
    {
        public Destination Where { get; set; }

        public string Data { get; set; }
    }

    public class Logger
    {
        /// <summary>
        /// Holds at most one entry per Destination value.
        /// </summary>
        private List<DestinationType> Destinations { get; set; } = new List<DestinationType>();

        /// <summary>
        /// The first destination added for a given Where is kept, and later ones with the same
        /// Where are ignored.
        /// </summary>
        public void AddDestinationType(DestinationType destination)
        {
            if (!Destinations.Exists(d => d.Where == destination.Where))
            {
                Destinations.Add(destination);
            }
        }

        public void Log(EventLogEntryType eventLogEntryType, string logString)
        {
            IntLog(logString, eventLogEntryType);
        }
 
        /// <summary>
        /// string.Format runs before IntLog's try block, so a format string that does not match its
        /// arguments throws to the caller.
        /// </summary>
        public void Log(EventLogEntryType eventLogEntryType, string logString, params object[] arguments)
        {
            IntLog(string.Format(logString, arguments), eventLogEntryType);
        }

        /// <summary>
        /// An empty destination list returns at once. The return after the event log step only ends
        /// the file step.
        /// </summary>
        private void IntLog(string logString, EventLogEntryType eventLogEntryType)
        {
            try {
                if (!Destinations.Any()) return;
                if (Destinations.Exists(c => c.Where.Equals(Destination.EventLog)))
                {
                    var eventlog = Destinations.Find(c => c.Where.Equals(Destination.EventLog));
                    if (!string.IsNullOrWhiteSpace(eventlog?.Data))
                        EventLogHandler.WriteToEventLog(eventlog.Data, "Application", logString, eventLogEntryType);
                }
                if (!Destinations.Exists(c => c.Where.Equals(Destination.File))) return;
                var file = Destinations.Find(c => c.Where.Equals(Destination.File));
                if (!string.IsNullOrWhiteSpace(file?.Data)) LogInformation(file.Data, logString, eventLogEntryType);
            }
            catch
            {
            }
        }

        private void LogInformation(string logToFileName, string logString, EventLogEntryType eventLogEntryType)
        {
            try
            {
                // A new FileLogger is created on every call, named with today's date in dd-MM-yyyy
                // form.
                var fileLogger = new FileLogger(logToFileName, DateTime.Today.ToString("dd-MM-yyyy"), 50000000);
                fileLogger.Log($" ({eventLogEntryType}) {logString}");
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Returns without writing unless SystemData.Instance.Debug is true.
        /// </summary>
        public void LogDebug(string input){
            try{
                if(!SystemData.Instance.Debug){
                    return;
                }
                var fileLogger = new FileLogger(PathHelper.DataPath("Bankafstemning"), 50000000);
                fileLogger.Log(input);
            }catch
            {   

            }
        }
    }
}
