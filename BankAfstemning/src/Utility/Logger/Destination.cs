/*
 * EventLog is 0 and File is 1. Eventlog differs only in case and also names 0.
 */
namespace BankAfstemning.Utility.Logger
{
   public enum Destination
   {
      EventLog,
      File,
      Eventlog = EventLog
   }
}
