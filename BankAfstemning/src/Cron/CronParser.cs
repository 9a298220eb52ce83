/*
 * Turns a cron expression matched by CronUtility.Regex into a CronObject. GetCronObjectFromString
 * reads the named groups in field order. Seconds, minutes and hours become offsets on
 * TimeStampFrom, and range ends go onto TimeStampTo. Small helpers reduce the day, month, weekday
 * and year text to strings, enum values or a single date, and weekday lists recurse through
 * GetWeekDayOfMonthFromCronString once per comma part. Any exception stops the filling, and the
 * partly filled object is still returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace BankAfstemning.Cron
{
    public static class CronParser
    {
        /// <summary>
        /// Regex group names; each must equal a named group in CronUtility.Regex, because an
        /// unknown name gives a failed group with an empty Value, which the helpers read as an
        /// absent field.
        /// </summary>
        private const string SecondName = "Second";
        private const string MinuteName = "Minute";
        private const string HourName = "Hour";
        private const string DayOfMonthName = "DayOfMonth";
        private const string MonthName = "Month";
        private const string DayOfWeekName = "DayOfWeek";
        private const string YearName = "Year";

        /// <summary>
        /// Returns null only when the expression does not match; a throw part way, including
        /// Regex.Match on a null string, leaves all later fields at their defaults.
        /// </summary>
        public static CronObject GetCronObjectFromString(string cronString)
        {
            var cronObject = new CronObject();
            try
            {
                var match = CronUtility.Regex.Match(cronString);
                if (!match.Success)
                    return null;

                // Only seconds is checked for success; empty minute and hour values still pass
                // through the helpers and add nothing.
                if (match.Groups[SecondName].Success)
                {
                    // "10-20" adds 10 seconds, because its slash part does not parse, and sets
                    // TimeStampTo to today plus 20 seconds; "5/15" adds 15 and leaves TimeStampTo
                    // alone.
                    cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddSeconds(GetSecondsFromCronString(match.Groups[SecondName].Value));
                    var fromTo = GetFromToIntFromCronString(match.Groups[SecondName].Value);
                    var from = fromTo.Item1;
                    var to = fromTo.Item2;
                    cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddSeconds(from ?? 0);

                    if (to.HasValue)
                        cronObject.TimeStampTo = (cronObject.TimeStampTo ?? DateTime.Today).AddSeconds(to.Value);
                }

                cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddMinutes(GetMinutesFromCronString(match.Groups[MinuteName].Value));
                var fromTo2 = GetFromToIntFromCronString(match.Groups[MinuteName].Value);
                var from2 = fromTo2.Item1;
                var to2 = fromTo2.Item2;
                cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddMinutes(from2 ?? 0);
                // TimeStampTo starts at today's midnight on the first range end, and later fields
                // add onto it: minutes 0-30 and hours 8-17 give today plus 30 minutes plus 17
                // hours.
                if (to2.HasValue)
                    cronObject.TimeStampTo = (cronObject.TimeStampTo ?? DateTime.Today).AddMinutes(to2.Value);

                cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddHours(GetHoursFromCronString(match.Groups[HourName].Value));
                var fromTo3 = GetFromToIntFromCronString(match.Groups[HourName].Value);
                var from3 = fromTo3.Item1;
                var to3 = fromTo3.Item2;
                cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddHours(from3 ?? 0);
                if (to3.HasValue)
                    cronObject.TimeStampTo = (cronObject.TimeStampTo ?? DateTime.Today).AddHours(to3.Value);

                cronObject.RepeatingDay = GetDayOfMonthFromCronString(match.Groups[DayOfMonthName].Value);
                var fromTo4 = GetFromToIntFromCronString(match.Groups[DayOfMonthName].Value);
                var from4 = fromTo4.Item1;
                var to4 = fromTo4.Item2;
                // A field with no dash range gives empty strings here, since a null int? prints as
                // empty.
                cronObject.DayFrom = from4.ToString();
                cronObject.DayTo = to4.ToString();
                // DayOfMonth and DayOfWeeks both read the weekday and day-of-month groups, because
                // an L, W or # in one changes how the other is read.
                cronObject.DayOfMonth = GetWeekOfMonthFromCronString(match.Groups[DayOfWeekName].Value, match.Groups[DayOfMonthName].Value);
                cronObject.RepeatingMonth = GetMonthFromCronString(match.Groups[MonthName].Value);
                var fromTo5 = GetFromToIntFromCronString(match.Groups[MonthName].Value);
                var from5 = fromTo5.Item1;
                var to5 = fromTo5.Item2;
                cronObject.MonthFrom = from5.ToString();
                cronObject.MonthTo = to5.ToString();
                cronObject.DayOfWeeks = GetWeekDayOfMonthFromCronString(match.Groups[DayOfWeekName].Value, match.Groups[DayOfMonthName].Value);
                // The year's step after a slash goes to YearPeriodicity; only the text before it
                // is searched for a range.
                var (text, periodicity) = GetYearAndPeriodicityFromCronString(match.Groups[YearName].Value);
                cronObject.YearPeriodicity = periodicity;
                var fromTo6 = GetFromToIntFromCronString(text);
                var from6 = fromTo6.Item1;
                var to6 = fromTo6.Item2;
                cronObject.YearFrom = from6.ToString();
                cronObject.YearTo = to6.ToString();
                // Date is set last, so a throw here, such as a numeric month outside 1 to 12
                // reaching DateTime.DaysInMonth, leaves Date at its default and every other field
                // filled.
                cronObject.Date = GetOnceDateOfMonthFromCronString(match.Groups[DayOfMonthName].Value, match.Groups[MonthName].Value, match.Groups[YearName].Value);
            }
            catch
            {
                // ignored
            }

            // Reached after success and after a swallowed exception alike; nothing marks which one
            // happened.
            return cronObject;
        }

        /// <summary>
        /// Takes the text after the last slash: "0/15" gives 15, "30" gives 30, and a range or "*"
        /// gives 0. The minute and hour helpers below follow the same rule.
        /// </summary>
        private static int GetSecondsFromCronString(string secondString)
        {
            secondString = secondString.Split('/').LastOrDefault() ?? string.Empty;
            if (int.TryParse(secondString, out int second))
                return second;
            return 0;
        }

        private static int GetMinutesFromCronString(string minuteString)
        {
            minuteString = minuteString.Split('/').LastOrDefault() ?? string.Empty;
            if (int.TryParse(minuteString, out int minute))
                return minute;
            return 0;
        }

        private static int GetHoursFromCronString(string hourString)
        {
            hourString = hourString.Split('/').LastOrDefault() ?? string.Empty;
            if (int.TryParse(hourString, out int hour))
                return hour;
            return 0;
        }

        /// <summary>
        /// Looks only before the first slash, and only at the first comma part that holds a dash:
        /// "1,3-5,7/2" gives (3, 5), "3-" gives (3, null), and text with no dash gives (null,
        /// null).
        /// </summary>
        private static Tuple<int?, int?> GetFromToIntFromCronString(string inputString)
        {
            inputString = inputString.Split('/').FirstOrDefault() ?? string.Empty;
            inputString = inputString.Split(',').FirstOrDefault(s => s.Contains("-")) ?? string.Empty;
            var parts = inputString.Split('-');
            return GetFromTo(parts);
        }

        /// <summary>
        /// Start comes from the first part and end from the last, each null when not an integer;
        /// "1-2-3" gives (1, 3).
        /// </summary>
        private static Tuple<int?, int?> GetFromTo(IEnumerable<string> fromTo)
        {
            var fromToList = fromTo.ToList();
            var from = int.TryParse(fromToList.FirstOrDefault()?.Split(',').LastOrDefault(), out var temp) ? temp : default(int?);
            var to = int.TryParse(fromToList.LastOrDefault()?.Split(',').LastOrDefault(), out var temp2) ? temp2 : default(int?);
            return new Tuple<int?, int?>(from, to);
        }

        /// <summary>
        /// A plain number is normalised ("05" to "5"), and a step keeps the number after the last
        /// slash ("1/5" to "5"). *, ?, L and W forms such as "15W" stay as written, and ranges,
        /// lists and anything else become "*".
        /// </summary>
        private static string GetDayOfMonthFromCronString(string dayOfMonthString)
        {
            if (int.TryParse(dayOfMonthString, out int day)) return day.ToString();

            if (int.TryParse(dayOfMonthString.Split('/').LastOrDefault(), out int day2))
                return day2.ToString();

            if (dayOfMonthString.Equals("*") || dayOfMonthString.Equals("?") || dayOfMonthString.Equals("L") ||
                dayOfMonthString.EndsWith("W") || dayOfMonthString.Equals("LW"))
                return dayOfMonthString;

            return "*";
        }

        /// <summary>
        /// An L in either field gives Last; otherwise the checks run in order, and the number found
        /// is cast straight to the enum, even when no member has that value.
        /// </summary>
        private static DayOfMonthPeriodicity? GetWeekOfMonthFromCronString(string dayOfWeekString,
            string dayOfMonthString)
        {
            var result = dayOfWeekString.Contains("L") || dayOfMonthString.Contains("L")
                ? DayOfMonthPeriodicity.Last
                : (DayOfMonthPeriodicity?)null;
            if (result.HasValue) return result;
            // Only the first character is read: "15W" gives 1.
            if (
                dayOfMonthString.Contains("W") &&
                int.TryParse(dayOfMonthString.FirstOrDefault().ToString(), out int arbitraryNumber))
                return (DayOfMonthPeriodicity)arbitraryNumber;
            // "6#3" gives 3, the occurrence within the month.
            if (dayOfWeekString.Contains("#") &&
                int.TryParse(dayOfWeekString.Split('#').LastOrDefault(), out int multipleday))
                return (DayOfMonthPeriodicity)multipleday;
            if (int.TryParse(dayOfMonthString, out int day)) return (DayOfMonthPeriodicity)day;
            if (int.TryParse(dayOfMonthString.Split('/').LastOrDefault(), out int day2))
                return (DayOfMonthPeriodicity)day2;

            // Reached by "*", "?", ranges and lists, which all give Last.
            return DayOfMonthPeriodicity.Last;
        }

        /// <summary>
        /// After the slash rule, numbers are normalised, and *, L, W, LW and any comma list are
        /// kept as written; names or ranges such as "JAN" or "1-6" become "*".
        /// </summary>
        private static string GetMonthFromCronString(string month)
        {
            month = month.Split('/').LastOrDefault() ?? string.Empty;
            if (int.TryParse(month, out int monthInt))
                return monthInt.ToString();

            return month.Equals("*") || month.Contains(",") || month.Equals("L") || month.Equals("W") ||
                   month.Equals("LW")
                ? month
                : "*";
        }

        /// <summary>
        /// Returns weekdays, or null for any day or for unreadable text. A W or a lone L in
        /// day-of-month overrides the weekday field, and the checks run in order, so an earlier
        /// form hides later ones; "6L" maps to (6 + 5) % 7 = 4.
        /// </summary>
        private static IEnumerable<DayOfWeekPeriodicity> GetWeekDayOfMonthFromCronString(string dayOfWeekString,
            string dayOfMonthString)
        {
            if (dayOfMonthString.Contains("W"))
                return new List<DayOfWeekPeriodicity> { DayOfWeekPeriodicity.WorkDay };

            if (dayOfMonthString.Equals("L"))
                return new List<DayOfWeekPeriodicity> { DayOfWeekPeriodicity.Day };

            // Only the first character is taken as the weekday number, as in "5L" (Quartz's Sunday = 1).
            if (dayOfWeekString.Contains("L") &&
                int.TryParse(dayOfWeekString.FirstOrDefault().ToString(), out int lastDayInMonthInt))
                return new List<DayOfWeekPeriodicity> { (DayOfWeekPeriodicity)((lastDayInMonthInt + 5) % 7) };

            // The comma check keeps lists away from Enum.TryParse, which ORs comma-separated
            // values into one. Enum.TryParse accepts names in any case and numeric strings, even
            // numbers with no named member.
            if (!dayOfWeekString.Contains(",") && Enum.TryParse<DayOfWeekPeriodicity>(dayOfWeekString, true, out var day))
                return new List<DayOfWeekPeriodicity> { day };

            if (DayOfWeek.GetLongWeekDayName(dayOfWeekString) is DayOfWeekPeriodicity longDay)
                return new List<DayOfWeekPeriodicity> { longDay };

            // Only the weekday before # is kept here; the occurrence after it goes to DayOfMonth.
            if (dayOfWeekString.Contains('#'))
                return HashMarkOfCronString(dayOfWeekString);
            // A range that MinusSignOfCronString cannot read returns null and is not tried as a
            // list.
            if (dayOfWeekString.Contains("-"))
            {
                if (MinusSignOfCronString(dayOfWeekString, out var dayOfWeekPeriodicities))
                    return dayOfWeekPeriodicities;
            }
            else
            {
                if (dayOfWeekString.Equals("?") || dayOfWeekString.Equals("*")) return null;

                if (dayOfWeekString.Contains(","))
                    return CommaOfCronString(dayOfWeekString, dayOfMonthString);
            }

            return null;
        }

        /// <summary>
        /// Each part goes back through GetWeekDayOfMonthFromCronString with the same day-of-month,
        /// so "1,3" gives days 1 and 3. Null parts add nothing and duplicates stay, so the result
        /// is a list, possibly empty, and never null.
        /// </summary>
        private static IEnumerable<DayOfWeekPeriodicity> CommaOfCronString(string dayOfWeekString,
            string dayOfMonthString)
        {
            var periodicities = new List<DayOfWeekPeriodicity>();
            foreach (var commaDayPart in dayOfWeekString.Split(','))
                periodicities.AddRange(GetWeekDayOfMonthFromCronString(commaDayPart, dayOfMonthString) ??
                                       Array.Empty<DayOfWeekPeriodicity>());

            return periodicities;
        }

        private static bool MinusSignOfCronString(string dayOfWeekString,
            out IEnumerable<DayOfWeekPeriodicity> dayOfWeekPeriodicities)
        {
            var dayParts = dayOfWeekString.Split('-');
            if (dayParts.Length == 2)
            {
                var days = ParseDays(dayParts);
                if (days != null)
                {
                    var (from, to) = days;
                    // Lazy and inclusive: "2-4" gives 2, 3 and 4, while a reversed "5-2" gives an
                    // empty sequence.
                    dayOfWeekPeriodicities = Enumerable.Range(from, Math.Max(0, to - from + 1)).Select(i => (DayOfWeekPeriodicity)i);
                    return true;
                }
            }

            dayOfWeekPeriodicities = null;
            return false;
        }

        /// <summary>
        /// Reads the text before # as an enum name or number, otherwise as a short weekday name
        /// found case-insensitively among the dictionary values. With no match, the default pair
        /// supplies the enum's zero value, so one weekday is always returned.
        /// </summary>
        private static IEnumerable<DayOfWeekPeriodicity> HashMarkOfCronString(string dayOfWeekString)
        {
            var weekDayString = dayOfWeekString.Split('#').FirstOrDefault();
            if (Enum.TryParse(weekDayString, true, out DayOfWeekPeriodicity weekDay))
                return new List<DayOfWeekPeriodicity> { weekDay };
            var periodicity = DayOfWeek.ShortWeekDayNameDictionary.FirstOrDefault(pair =>
                pair.Value.Equals(weekDayString, StringComparison.InvariantCultureIgnoreCase)).Key;
            return new List<DayOfWeekPeriodicity> { periodicity };
        }

        /// <summary>
        /// Both ends must parse the same way, as integers or as long weekday names; a number paired
        /// with a name gives null.
        /// </summary>
        private static Tuple<int, int> ParseDays(string[] days)
        {
            if (int.TryParse(days.FirstOrDefault(), out int firstDay) &&
                int.TryParse(days.LastOrDefault(), out int lastDay))
                return new Tuple<int, int>(firstDay, lastDay);

            if (DayOfWeek.GetLongWeekDayName(days.FirstOrDefault()) is DayOfWeekPeriodicity firstWeekDay &&
                DayOfWeek.GetLongWeekDayName(days.LastOrDefault()) is DayOfWeekPeriodicity lastWeekDay)
                return new Tuple<int, int>((int)firstWeekDay, (int)lastWeekDay);
            return null;
        }

        /// <summary>
        /// The result starts from today and replaces day, month and year only when each one parses.
        /// A day past the end of the resulting month is cut to the month's last day.
        /// </summary>
        private static DateTime GetOnceDateOfMonthFromCronString(string dayOfMonthString, string monthString,
            string yearString)
        {
            var dateTime = DateTime.Today;
            // Only a positive integer before the first slash is used; "*" or a range falls back to
            // the current year.
            var targetYear = int.TryParse(yearString.Split('/').FirstOrDefault(), out int startYear) && 0 < startYear ? startYear : dateTime.Year;


            // Checked against the current month. When the day is out of range here, it keeps its
            // parsed value and is clamped once a month is known, so day 31 with month 2 in a
            // non-leap target year gives the 28th.
            if (int.TryParse(dayOfMonthString, out int day) && 0 < day && day <= DateTime.DaysInMonth(targetYear, dateTime.Month))
                dateTime = new DateTime(targetYear, dateTime.Month, day, 0, 0, 0, DateTimeKind.Local);

            // The month is read after the last slash, so "1/3" gives March.
            if (int.TryParse(monthString.Split('/').LastOrDefault(), out int month))
            {
                dateTime = new DateTime(targetYear, month, Math.Min(0 < day ? day : dateTime.Day, DateTime.DaysInMonth(targetYear, month)), 0, 0, 0, DateTimeKind.Local);
            }
            else
            {
                // A name is tried as an abbreviation, first in the invariant culture and then in
                // the current one; without a parsed day, today's day is kept, clamped to that
                // month's length.
                if (DateTime.TryParseExact(monthString, "MMM"
                        , CultureInfo.InvariantCulture, DateTimeStyles.None, out var monthDateTime) ||
                    DateTime.TryParseExact(monthString, "MMM"
                        , CultureInfo.CurrentCulture, DateTimeStyles.None, out monthDateTime))

                    dateTime = new DateTime(targetYear, monthDateTime.Month,
                        Math.Min(0 < day ? day : dateTime.Day, DateTime.DaysInMonth(targetYear, monthDateTime.Month)), 0, 0, 0,
                        DateTimeKind.Local);
            }

            // Without a parsed day or month, dateTime is still today and gets the year here.
            dateTime = new DateTime(targetYear, dateTime.Month, dateTime.Day, 0, 0, 0, DateTimeKind.Local);

            return dateTime;
        }

        /// <summary>
        /// Returns the text before the first slash and after the last one; without a slash the step
        /// is null, so YearPeriodicity stays null.
        /// </summary>
        private static Tuple<string, string> GetYearAndPeriodicityFromCronString(string yearString)
        {
            if (yearString.Contains("/"))
            {
                var yearParts = yearString.Split('/');
                return new Tuple<string, string>(yearParts.FirstOrDefault(), yearParts.LastOrDefault());
            }

            return new Tuple<string, string>(yearString, null);
        }
    }
}
