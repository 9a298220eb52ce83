// Stand-in for the public library DateTimeExtensions, which the package registry here does not serve.
// It holds only the members that DateFunctionsCore calls, and computes the public holidays of
// da-DK, de-DE and en-US. Any other culture has no holidays.
using System;
using System.Collections.Generic;
using DateTimeExtensions.WorkingDays;

namespace DateTimeExtensions
{
    public static class WorkingDaysExtensions
    {
        public static bool IsHoliday(this DateTime day, IWorkingDayCultureInfo workingDayCultureInfo)
        {
            return workingDayCultureInfo.IsHoliday(day);
        }
    }
}

namespace DateTimeExtensions.WorkingDays
{
    public interface IWorkingDayCultureInfo
    {
        string Name { get; }
        bool IsHoliday(DateTime day);
    }

    public class WorkingDayCultureInfo : IWorkingDayCultureInfo
    {
        public WorkingDayCultureInfo(string name, string region = null)
        {
            Name = name;
        }

        public string Name { get; }

        public bool IsHoliday(DateTime day)
        {
            return Holidays(day.Year).Contains(day.Date);
        }

        private List<DateTime> Holidays(int year)
        {
            var easter = EasterSunday(year);
            var holidays = new List<DateTime>();
            switch (Name)
            {
                case "da-DK":
                    // Store Bededag (Easter + 26 days) is kept in every year; the Danish setup of 010
                    // removes it from 2024 on.
                    holidays.AddRange(new[]
                    {
                        new DateTime(year, 1, 1), easter.AddDays(-3), easter.AddDays(-2), easter, easter.AddDays(1),
                        easter.AddDays(26), easter.AddDays(39), easter.AddDays(49), easter.AddDays(50),
                        new DateTime(year, 12, 25), new DateTime(year, 12, 26)
                    });
                    break;
                case "de-DE":
                    holidays.AddRange(new[]
                    {
                        new DateTime(year, 1, 1), easter.AddDays(-2), easter.AddDays(1), new DateTime(year, 5, 1),
                        easter.AddDays(39), easter.AddDays(50), new DateTime(year, 10, 3),
                        new DateTime(year, 12, 25), new DateTime(year, 12, 26)
                    });
                    break;
                case "en-US":
                    // The federal holidays on their own dates, not moved off a weekend.
                    holidays.AddRange(new[]
                    {
                        new DateTime(year, 1, 1), NthWeekday(year, 1, DayOfWeek.Monday, 3),
                        NthWeekday(year, 2, DayOfWeek.Monday, 3), NthWeekday(year, 6, DayOfWeek.Monday, 1).AddDays(-7),
                        new DateTime(year, 7, 4), NthWeekday(year, 9, DayOfWeek.Monday, 1),
                        NthWeekday(year, 10, DayOfWeek.Monday, 2), new DateTime(year, 11, 11),
                        NthWeekday(year, 11, DayOfWeek.Thursday, 4), new DateTime(year, 12, 25)
                    });
                    if (year >= 2021) holidays.Add(new DateTime(year, 6, 19));
                    break;
            }
            return holidays;
        }

        /// <summary>
        /// The n-th given weekday of the month; with June's first Monday less a week it gives May's last.
        /// </summary>
        private static DateTime NthWeekday(int year, int month, DayOfWeek dayOfWeek, int n)
        {
            var first = new DateTime(year, month, 1);
            return first.AddDays(((int)dayOfWeek - (int)first.DayOfWeek + 7) % 7 + 7 * (n - 1));
        }

        /// <summary>
        /// Gregorian Easter Sunday (the anonymous Gregorian computus).
        /// </summary>
        private static DateTime EasterSunday(int year)
        {
            int a = year % 19, b = year / 100, c = year % 100;
            int h = (19 * a + b - b / 4 - (b - (b + 8) / 25 + 1) / 3 + 15) % 30;
            int l = (32 + 2 * (b % 4) + 2 * (c / 4) - h - c % 4) % 7;
            int m = (a + 11 * h + 22 * l) / 451;
            int month = (h + l - 7 * m + 114) / 31;
            int day = (h + l - 7 * m + 114) % 31 + 1;
            return new DateTime(year, month, day);
        }
    }
}
