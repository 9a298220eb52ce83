/*
 * Holds what CronParser extracts from one cron expression: day, month and year parts as strings,
 * weekday periodicities, time offsets and a single date.
 */
using System;
using System.Collections.Generic;

namespace BankAfstemning.Cron
{
    public class CronObject
    {
        public string RepeatingDay { get; set; }
        public string DayFrom { get; set; }
        public string DayTo { get; set; }
        public string RepeatingMonth { get; set; }
        public string MonthFrom { get; set; }
        public string MonthTo { get; set; }
        public string YearFrom { get; set; }
        public string YearTo { get; set; }
        public string YearPeriodicity { get; set; }
        public IEnumerable<DayOfWeekPeriodicity> DayOfWeeks { get; set; }
        /// <summary>
        /// Starts at DateTime's default value, so the seconds, minutes and hours the parser adds
        /// form a time of day.
        /// </summary>
        public DateTime TimeStampFrom { get; set; }
        public DateTime? TimeStampTo { get; set; }
        public DateTime Date { get; set; }
        public DayOfMonthPeriodicity? DayOfMonth { get; set; }
    }
}
