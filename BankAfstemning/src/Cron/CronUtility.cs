using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BankAfstemning.BankafstemningEnum;
using Quartz;

namespace BankAfstemning.Cron
{
    /// <summary>
    /// The follow-up schedule of an account (DatoFml) on Quartz's cron expressions. A schedule is
    /// stored as "expression|date formula|week index", as a bare expression, or as a bare date
    /// formula, the three shapes that CronEditor reads and writes.
    /// </summary>
    public static class CronUtility
    {
        /// <summary>
        /// The seven fields of a Quartz expression; the year is optional.
        /// </summary>
        public static Regex Regex { get; } = new Regex(
            @"^\s*(?<Second>\S+)\s+(?<Minute>\S+)\s+(?<Hour>\S+)\s+(?<DayOfMonth>\S+)\s+(?<Month>\S+)\s+(?<DayOfWeek>\S+)(\s+(?<Year>\S+))?\s*$");

        /// <summary>
        /// Splits a stored schedule as CronEditor does: text with more than one space and no '|'
        /// is an expression, other text without '|' a date formula.
        /// </summary>
        private static (string expression, string formula, int index) Split(string schedule)
        {
            schedule = schedule ?? string.Empty;
            if (schedule.Contains('|'))
            {
                var parts = schedule.Split('|');
                int index = 0;
                if (parts.Length > 2)
                {
                    int.TryParse(parts[2], out index);
                }

                return (parts[0], parts.Length > 1 ? parts[1] : null, index);
            }

            return schedule.Count(c => c == ' ') > 1 ? (schedule, null, 0) : (null, schedule, 0);
        }

        public static DateTime GetNextFireDate(string schedule)
        {
            var (expression, formula, index) = Split(schedule);
            return GetNextFireDate(expression, formula, index);
        }

        /// <summary>
        /// The first time the expression fires after now, moved index weeks on and then by the date
        /// formula. Without an expression the formula is read from today. An invalid expression or
        /// formula throws.
        /// </summary>
        public static DateTime GetNextFireDate(string expression, string dateFormula, int index)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                return new DateFunctionsCore.DateFunctions().ValidateDateCommandStr(dateFormula ?? string.Empty);
            }

            var next = new CronExpression(expression.Trim()).GetNextValidTimeAfter(DateTimeOffset.Now);
            if (next == null)
            {
                throw new ArgumentException("Udtrykket udløser ikke flere gange", nameof(expression));
            }

            return Move(next.Value.LocalDateTime, dateFormula, index);
        }

        /// <summary>
        /// The last time the expression fired before now, moved as in GetNextFireDate. Quartz has
        /// no backward search, so the fire times are walked forward from ever earlier starts.
        /// </summary>
        public static DateTime GetPriorDate(string schedule)
        {
            var (expression, formula, index) = Split(schedule);
            if (string.IsNullOrWhiteSpace(expression))
            {
                return GetNextFireDate(expression, formula, index);
            }

            var cron = new CronExpression(expression.Trim());
            var now = DateTimeOffset.Now;
            foreach (var back in new[] { TimeSpan.FromHours(1), TimeSpan.FromDays(1), TimeSpan.FromDays(32), TimeSpan.FromDays(367), TimeSpan.FromDays(3700) })
            {
                DateTimeOffset? prior = null;
                var time = cron.GetNextValidTimeAfter(now - back);
                while (time != null && time < now)
                {
                    prior = time;
                    time = cron.GetNextValidTimeAfter(time.Value);
                }

                if (prior != null)
                {
                    return Move(prior.Value.LocalDateTime, formula, index);
                }
            }

            throw new ArgumentException("Udtrykket er ikke udløst før", nameof(schedule));
        }

        private static DateTime Move(DateTime fireTime, string dateFormula, int index)
        {
            var date = fireTime.AddDays(7 * index);
            if (!string.IsNullOrWhiteSpace(dateFormula))
            {
                date = new DateFunctionsCore.DateFunctions().RelativeDate(date, dateFormula);
            }

            return date;
        }

        /// <summary>
        /// Checks the expression part of a schedule and describes it in Danish. Null input gives
        /// MissingCron.
        /// </summary>
        public static DescriptionResult GetDescription(string schedule)
        {
            var (expression, formula, _) = Split(schedule);
            if (string.IsNullOrWhiteSpace(expression))
            {
                return string.IsNullOrWhiteSpace(formula)
                    ? new DescriptionResult(CronResult.MissingCron, string.Empty)
                    : new DescriptionResult(CronResult.CronOk, "Datoformel " + formula);
            }

            try
            {
                var match = Regex.Match(expression);
                if (!match.Success)
                {
                    return new DescriptionResult(CronResult.NumberOfElementsNotInRange, "Udtrykket skal have 6 eller 7 felter");
                }

                var dayOfMonth = match.Groups["DayOfMonth"].Value;
                var dayOfWeek = match.Groups["DayOfWeek"].Value;
                if (dayOfMonth != "?" && dayOfWeek != "?")
                {
                    return new DescriptionResult(CronResult.OnlyDayInMonthOrWeek, "Angiv enten dag i måneden eller ugedag");
                }

                if (dayOfWeek.Contains('#') && int.TryParse(dayOfWeek.Split('#').Last(), out int week) && week > 5)
                {
                    return new DescriptionResult(CronResult.TooLargeWeekOffset, "En måned har højst 5 uger");
                }

                if (!CronExpression.IsValidExpression(expression.Trim()))
                {
                    return new DescriptionResult(CronResult.WrongFormat, "Udtrykket har et forkert format");
                }

                return new DescriptionResult(CronResult.CronOk, Describe(match, formula));
            }
            catch (Exception ex)
            {
                return new DescriptionResult(CronResult.UnknownError, ex.Message);
            }
        }

        private static string Describe(Match match, string formula)
        {
            var cron = CronParser.GetCronObjectFromString(match.Value);
            var text = new StringBuilder();
            switch (match.Value.GetTypeFromCron())
            {
                case CronType.Minutes:
                    text.Append($"Hvert {cron.TimeStampFrom.Minute}. minut");
                    break;
                case CronType.Hours:
                    text.Append($"Hver {cron.TimeStampFrom.Hour}. time");
                    break;
                case CronType.Days:
                    text.Append($"Hver {cron.RepeatingDay}. dag");
                    break;
                case CronType.Weeks:
                    text.Append(cron.DayOfWeeks == null ? "Hver dag" : "Hver " + string.Join(", ", cron.DayOfWeeks.Select(d => d.GetDisplayValue().ToLower())));
                    break;
                case CronType.Months:
                    text.Append($"Hver {cron.RepeatingMonth}. måned");
                    break;
                case CronType.Years:
                    text.Append($"Hvert {cron.YearPeriodicity}. år");
                    break;
                default:
                    text.Append($"Den {cron.Date:dd-MM-yyyy}");
                    break;
            }

            if (cron.DayOfWeeks != null && match.Value.GetTypeFromCron() is CronType.Months or CronType.Years)
            {
                text.Append($", {DayOfMonth.GetDayOfMonthName(cron.DayOfMonth ?? DayOfMonthPeriodicity.First).ToLower()} {DayOfWeek.GetName(cron.DayOfWeeks.FirstOrDefault()).ToLower()}");
            }

            text.Append($" kl. {match.Groups["Hour"].Value}:{match.Groups["Minute"].Value}:{match.Groups["Second"].Value}");
            if (!string.IsNullOrWhiteSpace(formula))
            {
                text.Append(", datoformel " + formula);
            }

            return text.ToString();
        }

        /// <summary>
        /// The CronEditor tab that wrote the expression: an interval in the minute, hour, year,
        /// month or day-of-month field, else weekdays, else a single date (Once). Null for text
        /// that is no expression.
        /// </summary>
        public static CronType? GetTypeFromCron(this string expression)
        {
            var match = Regex.Match(expression ?? string.Empty);
            if (!match.Success)
            {
                return null;
            }

            if (match.Groups["Minute"].Value.StartsWith("*/"))
                return CronType.Minutes;
            if (match.Groups["Hour"].Value.StartsWith("*/"))
                return CronType.Hours;
            if (match.Groups["Year"].Value.Contains('/'))
                return CronType.Years;
            if (match.Groups["Month"].Value.Contains('/'))
                return CronType.Months;
            if (match.Groups["DayOfMonth"].Value.Contains('/'))
                return CronType.Days;
            if (match.Groups["DayOfMonth"].Value == "?")
                return CronType.Weeks;
            return CronType.Once;
        }
    }

    /// <summary>
    /// Names of DayOfWeekPeriodicity; the short names are Quartz's.
    /// </summary>
    public static class DayOfWeek
    {
        public static Dictionary<DayOfWeekPeriodicity, string> ShortWeekDayNameDictionary { get; } = new Dictionary<DayOfWeekPeriodicity, string>
        {
            { DayOfWeekPeriodicity.Monday, "MON" },
            { DayOfWeekPeriodicity.Tuesday, "TUE" },
            { DayOfWeekPeriodicity.Wednesday, "WED" },
            { DayOfWeekPeriodicity.Thursday, "THU" },
            { DayOfWeekPeriodicity.Friday, "FRI" },
            { DayOfWeekPeriodicity.Saturday, "SAT" },
            { DayOfWeekPeriodicity.Sunday, "SUN" }
        };

        /// <summary>
        /// Monday to Sunday.
        /// </summary>
        public static IEnumerable<DayOfWeekPeriodicity> GetSpecificDayOfWeekList() => ShortWeekDayNameDictionary.Keys;

        /// <summary>
        /// Every value once, in number order, so a list index is the value.
        /// </summary>
        public static IEnumerable<DayOfWeekPeriodicity> GetDayOfWeekList() => EnumHelper.GetValues<DayOfWeekPeriodicity>().Distinct();

        public static string GetName(DayOfWeekPeriodicity periodicity) => periodicity.GetDisplayValue();

        public static bool IsEveryWeekInList(IEnumerable<DayOfWeekPeriodicity> list) => GetSpecificDayOfWeekList().All(list.Contains);

        /// <summary>
        /// Null for Day and WorkDay, which have no short name.
        /// </summary>
        public static string GetShortWeekDayName(DayOfWeekPeriodicity periodicity) =>
            ShortWeekDayNameDictionary.TryGetValue(periodicity, out var name) ? name : null;

        /// <summary>
        /// The weekday of a short name (MON), an English name (Monday) or a Danish name (Mandag),
        /// in any case; null when none matches.
        /// </summary>
        public static DayOfWeekPeriodicity? GetLongWeekDayName(string name)
        {
            foreach (var day in GetSpecificDayOfWeekList())
            {
                if (string.Equals(name, GetShortWeekDayName(day), StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(name, day.ToString(), StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(name, GetName(day), StringComparison.OrdinalIgnoreCase))
                {
                    return day;
                }
            }

            return null;
        }
    }

    public static class DayOfMonth
    {
        /// <summary>
        /// In number order, so a list index is the value.
        /// </summary>
        public static IEnumerable<string> GetDayOfMonthNames() => EnumHelper.GetValues<DayOfMonthPeriodicity>().Select(GetDayOfMonthName);

        public static string GetDayOfMonthName(DayOfMonthPeriodicity periodicity) => periodicity.GetDisplayValue();
    }

    public static class MonthOfYear
    {
        public static IEnumerable<MonthOfYearPeriodicity> GetMonthOfYearList() => EnumHelper.GetValues<MonthOfYearPeriodicity>();
    }
}
