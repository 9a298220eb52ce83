// Stand-in for the DevExpress WinForms suite (not the real library): the built-in functions of the
// criteria language (text, math, conversion and date functions). A null argument gives null, except
// in IsNull, IsNullOrEmpty, Concat and the functions without arguments.
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace DevExpress.Data.Filtering.Helpers
{
    internal static class BuiltInFunctions
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static object Call(FunctionOperatorType type, object[] a, StringComparison comparison)
        {
            switch (type)
            {
                case FunctionOperatorType.IsNull:
                    if (a.Length == 1) return a[0] == null;
                    Need(type, a, 2);
                    return a[0] ?? a[1];
                case FunctionOperatorType.IsNullOrEmpty:
                    Need(type, a, 1);
                    return a[0] == null || ExpressionEvaluator.ToText(a[0]).Length == 0;
                case FunctionOperatorType.Concat:
                    return string.Concat(a.Select(ExpressionEvaluator.ToText));
                case FunctionOperatorType.Now:
                case FunctionOperatorType.LocalDateTimeNow: return DateTime.Now;
                case FunctionOperatorType.UtcNow: return DateTime.UtcNow;
                case FunctionOperatorType.Today:
                case FunctionOperatorType.LocalDateTimeToday: return DateTime.Today;
                case FunctionOperatorType.LocalDateTimeYesterday: return DateTime.Today.AddDays(-1);
                case FunctionOperatorType.LocalDateTimeTomorrow: return DateTime.Today.AddDays(1);
                case FunctionOperatorType.LocalDateTimeDayAfterTomorrow: return DateTime.Today.AddDays(2);
                case FunctionOperatorType.LocalDateTimeThisWeek: return WeekStart(DateTime.Today);
                case FunctionOperatorType.LocalDateTimeLastWeek: return WeekStart(DateTime.Today).AddDays(-7);
                case FunctionOperatorType.LocalDateTimeNextWeek: return WeekStart(DateTime.Today).AddDays(7);
                case FunctionOperatorType.LocalDateTimeTwoWeeksAway: return WeekStart(DateTime.Today).AddDays(14);
                case FunctionOperatorType.LocalDateTimeThisMonth: return MonthStart(DateTime.Today);
                case FunctionOperatorType.LocalDateTimeLastMonth: return MonthStart(DateTime.Today).AddMonths(-1);
                case FunctionOperatorType.LocalDateTimeNextMonth: return MonthStart(DateTime.Today).AddMonths(1);
                case FunctionOperatorType.LocalDateTimeThisYear: return new DateTime(DateTime.Today.Year, 1, 1);
                case FunctionOperatorType.LocalDateTimeLastYear: return new DateTime(DateTime.Today.Year - 1, 1, 1);
                case FunctionOperatorType.LocalDateTimeNextYear: return new DateTime(DateTime.Today.Year + 1, 1, 1);
                case FunctionOperatorType.LocalDateTimeYearBeforeToday: return DateTime.Today.AddYears(-1);
                case FunctionOperatorType.Rnd: return new Random().NextDouble();
            }
            if (a.Any(x => x == null)) return null;
            switch (type)
            {
                case FunctionOperatorType.Trim: Need(type, a, 1); return Text(a[0]).Trim();
                case FunctionOperatorType.Len: Need(type, a, 1); return Text(a[0]).Length;
                case FunctionOperatorType.Upper: Need(type, a, 1); return Text(a[0]).ToUpper(CultureInfo.CurrentCulture);
                case FunctionOperatorType.Lower: Need(type, a, 1); return Text(a[0]).ToLower(CultureInfo.CurrentCulture);
                case FunctionOperatorType.Reverse: Need(type, a, 1); return new string(Text(a[0]).Reverse().ToArray());
                case FunctionOperatorType.ToStr: Need(type, a, 1); return Text(a[0]);
                case FunctionOperatorType.Ascii: Need(type, a, 1); { var s = Text(a[0]); return s.Length == 0 ? 0 : (int)s[0]; }
                case FunctionOperatorType.Char: Need(type, a, 1); return ((char)Int(a[0])).ToString();
                case FunctionOperatorType.Substring:
                    {
                        Need(type, a, 2, 3);
                        var s = Text(a[0]);
                        int start = Math.Max(0, Math.Min(Int(a[1]), s.Length));
                        int length = a.Length > 2 ? Math.Max(0, Math.Min(Int(a[2]), s.Length - start)) : s.Length - start;
                        return s.Substring(start, length);
                    }
                case FunctionOperatorType.Replace:
                    {
                        Need(type, a, 3);
                        var find = Text(a[1]);
                        return find.Length == 0 ? Text(a[0]) : ReplaceText(Text(a[0]), find, Text(a[2]), comparison);
                    }
                case FunctionOperatorType.Insert: Need(type, a, 3); { var s = Text(a[0]); return s.Insert(Math.Max(0, Math.Min(Int(a[1]), s.Length)), Text(a[2])); }
                case FunctionOperatorType.Remove:
                    {
                        Need(type, a, 2, 3);
                        var s = Text(a[0]);
                        int start = Math.Max(0, Math.Min(Int(a[1]), s.Length));
                        return a.Length > 2 ? s.Remove(start, Math.Max(0, Math.Min(Int(a[2]), s.Length - start))) : s.Remove(start);
                    }
                case FunctionOperatorType.CharIndex:
                    {
                        Need(type, a, 2, 3);
                        var s = Text(a[1]);
                        int start = a.Length > 2 ? Math.Max(0, Math.Min(Int(a[2]), s.Length)) : 0;
                        return s.IndexOf(Text(a[0]), start, comparison);
                    }
                case FunctionOperatorType.PadLeft:
                    Need(type, a, 2, 3);
                    return Text(a[0]).PadLeft(Int(a[1]), a.Length > 2 ? Text(a[2]).FirstOrDefault() : ' ');
                case FunctionOperatorType.PadRight:
                    Need(type, a, 2, 3);
                    return Text(a[0]).PadRight(Int(a[1]), a.Length > 2 ? Text(a[2]).FirstOrDefault() : ' ');
                case FunctionOperatorType.StartsWith: Need(type, a, 2); return Text(a[0]).StartsWith(Text(a[1]), comparison);
                case FunctionOperatorType.EndsWith: Need(type, a, 2); return Text(a[0]).EndsWith(Text(a[1]), comparison);
                case FunctionOperatorType.Contains: Need(type, a, 2); return Text(a[0]).IndexOf(Text(a[1]), comparison) >= 0;

                case FunctionOperatorType.Abs: Need(type, a, 1); return Math1(a[0], Math.Abs, Math.Abs);
                case FunctionOperatorType.Sign: Need(type, a, 1); return a[0] is decimal sm ? Math.Sign(sm) : Math.Sign(Dbl(a[0]));
                case FunctionOperatorType.Round:
                    Need(type, a, 1, 2);
                    {
                        int digits = a.Length > 1 ? Int(a[1]) : 0;
                        if (a[0] is decimal rm) return Math.Round(rm, digits, MidpointRounding.AwayFromZero);
                        var r = Math.Round(Dbl(a[0]), digits, MidpointRounding.AwayFromZero);
                        return a[0] is int && digits <= 0 ? (object)(int)r : r;
                    }
                case FunctionOperatorType.Ceiling: Need(type, a, 1); return a[0] is decimal cm ? Math.Ceiling(cm) : (object)Math.Ceiling(Dbl(a[0]));
                case FunctionOperatorType.Floor: Need(type, a, 1); return a[0] is decimal fm ? Math.Floor(fm) : (object)Math.Floor(Dbl(a[0]));
                case FunctionOperatorType.Max: Need(type, a, 2); return CompareNumbers(a[0], a[1]) >= 0 ? a[0] : a[1];
                case FunctionOperatorType.Min: Need(type, a, 2); return CompareNumbers(a[0], a[1]) <= 0 ? a[0] : a[1];
                case FunctionOperatorType.Sqr: Need(type, a, 1); return Math.Sqrt(Dbl(a[0]));
                case FunctionOperatorType.Power: Need(type, a, 2); return Math.Pow(Dbl(a[0]), Dbl(a[1]));
                case FunctionOperatorType.Exp: Need(type, a, 1); return Math.Exp(Dbl(a[0]));
                case FunctionOperatorType.Log: Need(type, a, 1, 2); return a.Length > 1 ? Math.Log(Dbl(a[0]), Dbl(a[1])) : Math.Log(Dbl(a[0]));
                case FunctionOperatorType.Log10: Need(type, a, 1); return Math.Log10(Dbl(a[0]));
                case FunctionOperatorType.Cos: Need(type, a, 1); return Math.Cos(Dbl(a[0]));
                case FunctionOperatorType.Sin: Need(type, a, 1); return Math.Sin(Dbl(a[0]));
                case FunctionOperatorType.Tan: Need(type, a, 1); return Math.Tan(Dbl(a[0]));
                case FunctionOperatorType.Acos: Need(type, a, 1); return Math.Acos(Dbl(a[0]));
                case FunctionOperatorType.Asin: Need(type, a, 1); return Math.Asin(Dbl(a[0]));
                case FunctionOperatorType.Atn: Need(type, a, 1); return Math.Atan(Dbl(a[0]));
                case FunctionOperatorType.Atn2: Need(type, a, 2); return Math.Atan2(Dbl(a[0]), Dbl(a[1]));
                case FunctionOperatorType.Cosh: Need(type, a, 1); return Math.Cosh(Dbl(a[0]));
                case FunctionOperatorType.Sinh: Need(type, a, 1); return Math.Sinh(Dbl(a[0]));
                case FunctionOperatorType.Tanh: Need(type, a, 1); return Math.Tanh(Dbl(a[0]));
                case FunctionOperatorType.BigMul: Need(type, a, 2); return Math.BigMul(Int(a[0]), Int(a[1]));

                case FunctionOperatorType.ToInt: Need(type, a, 1); return (int)Convert.ToDecimal(Number(a[0]), Inv);
                case FunctionOperatorType.ToLong: Need(type, a, 1); return (long)Convert.ToDecimal(Number(a[0]), Inv);
                case FunctionOperatorType.ToFloat: Need(type, a, 1); return Convert.ToSingle(Number(a[0]), Inv);
                case FunctionOperatorType.ToDouble: Need(type, a, 1); return Convert.ToDouble(Number(a[0]), Inv);
                case FunctionOperatorType.ToDecimal: Need(type, a, 1); return Convert.ToDecimal(Number(a[0]), Inv);

                case FunctionOperatorType.GetDate: Need(type, a, 1); return Date(a[0]).Date;
                case FunctionOperatorType.GetYear: Need(type, a, 1); return Date(a[0]).Year;
                case FunctionOperatorType.GetMonth: Need(type, a, 1); return Date(a[0]).Month;
                case FunctionOperatorType.GetDay: Need(type, a, 1); return Date(a[0]).Day;
                case FunctionOperatorType.GetHour: Need(type, a, 1); return Date(a[0]).Hour;
                case FunctionOperatorType.GetMinute: Need(type, a, 1); return Date(a[0]).Minute;
                case FunctionOperatorType.GetSecond: Need(type, a, 1); return Date(a[0]).Second;
                case FunctionOperatorType.GetMilliSecond: Need(type, a, 1); return Date(a[0]).Millisecond;
                case FunctionOperatorType.GetDayOfWeek: Need(type, a, 1); return (int)Date(a[0]).DayOfWeek;
                case FunctionOperatorType.GetDayOfYear: Need(type, a, 1); return Date(a[0]).DayOfYear;
                case FunctionOperatorType.GetTimeOfDay: Need(type, a, 1); return Date(a[0]).TimeOfDay.Ticks;
                case FunctionOperatorType.AddDays: Need(type, a, 2); return Date(a[0]).AddDays(Dbl(a[1]));
                case FunctionOperatorType.AddMonths: Need(type, a, 2); return Date(a[0]).AddMonths(Int(a[1]));
                case FunctionOperatorType.AddYears: Need(type, a, 2); return Date(a[0]).AddYears(Int(a[1]));
                case FunctionOperatorType.AddHours: Need(type, a, 2); return Date(a[0]).AddHours(Dbl(a[1]));
                case FunctionOperatorType.AddMinutes: Need(type, a, 2); return Date(a[0]).AddMinutes(Dbl(a[1]));
                case FunctionOperatorType.AddSeconds: Need(type, a, 2); return Date(a[0]).AddSeconds(Dbl(a[1]));
                case FunctionOperatorType.AddMilliSeconds: Need(type, a, 2); return Date(a[0]).AddMilliseconds(Dbl(a[1]));
                case FunctionOperatorType.AddTicks: Need(type, a, 2); return Date(a[0]).AddTicks(Convert.ToInt64(a[1], Inv));
                case FunctionOperatorType.AddTimeSpan: Need(type, a, 2); return Date(a[0]) + (a[1] is TimeSpan ts ? ts : TimeSpan.FromSeconds(Dbl(a[1])));
                case FunctionOperatorType.DateDiffYear: Need(type, a, 2); return Date(a[1]).Year - Date(a[0]).Year;
                case FunctionOperatorType.DateDiffMonth: Need(type, a, 2); return (Date(a[1]).Year - Date(a[0]).Year) * 12 + Date(a[1]).Month - Date(a[0]).Month;
                case FunctionOperatorType.DateDiffDay: Need(type, a, 2); return (int)(Date(a[1]).Date - Date(a[0]).Date).TotalDays;
                case FunctionOperatorType.DateDiffHour: Need(type, a, 2); return (int)(Trunc(Date(a[1]), TimeSpan.TicksPerHour) - Trunc(Date(a[0]), TimeSpan.TicksPerHour)).TotalHours;
                case FunctionOperatorType.DateDiffMinute: Need(type, a, 2); return (int)(Trunc(Date(a[1]), TimeSpan.TicksPerMinute) - Trunc(Date(a[0]), TimeSpan.TicksPerMinute)).TotalMinutes;
                case FunctionOperatorType.DateDiffSecond: Need(type, a, 2); return (int)(Trunc(Date(a[1]), TimeSpan.TicksPerSecond) - Trunc(Date(a[0]), TimeSpan.TicksPerSecond)).TotalSeconds;
                case FunctionOperatorType.DateDiffMilliSecond: Need(type, a, 2); return (int)(Date(a[1]) - Date(a[0])).TotalMilliseconds;
                case FunctionOperatorType.DateDiffTick: Need(type, a, 2); return (Date(a[1]) - Date(a[0])).Ticks;
                case FunctionOperatorType.DateTimeFromParts:
                    Need(type, a, 3, 7);
                    return new DateTime(Int(a[0]), Int(a[1]), Int(a[2]), a.Length > 3 ? Int(a[3]) : 0, a.Length > 4 ? Int(a[4]) : 0,
                        a.Length > 5 ? Int(a[5]) : 0, a.Length > 6 ? Int(a[6]) : 0);
                case FunctionOperatorType.IsToday: Need(type, a, 1); return Date(a[0]).Date == DateTime.Today;
                case FunctionOperatorType.IsYesterday: Need(type, a, 1); return Date(a[0]).Date == DateTime.Today.AddDays(-1);
                case FunctionOperatorType.IsTomorrow: Need(type, a, 1); return Date(a[0]).Date == DateTime.Today.AddDays(1);
                case FunctionOperatorType.IsThisWeek: Need(type, a, 1); return WeekStart(Date(a[0])) == WeekStart(DateTime.Today);
                case FunctionOperatorType.IsThisMonth: Need(type, a, 1); return MonthStart(Date(a[0])) == MonthStart(DateTime.Today);
                case FunctionOperatorType.IsLastMonth: Need(type, a, 1); return MonthStart(Date(a[0])) == MonthStart(DateTime.Today).AddMonths(-1);
                case FunctionOperatorType.IsNextMonth: Need(type, a, 1); return MonthStart(Date(a[0])) == MonthStart(DateTime.Today).AddMonths(1);
                case FunctionOperatorType.IsThisYear: Need(type, a, 1); return Date(a[0]).Year == DateTime.Today.Year;
                case FunctionOperatorType.IsLastYear: Need(type, a, 1); return Date(a[0]).Year == DateTime.Today.Year - 1;
                case FunctionOperatorType.IsNextYear: Need(type, a, 1); return Date(a[0]).Year == DateTime.Today.Year + 1;
            }
            // Any function type with no case in either switch throws NotSupportedException here,
            // while the library computes every function of its criteria language.
            throw new NotSupportedException("The stand-in does not compute the function " + type);
        }

        private static void Need(FunctionOperatorType type, object[] a, int min, int max = -1)
        {
            if (max < 0) max = min;
            if (a.Length < min || a.Length > max)
                throw new ArgumentException("Function " + type + " takes " + (min == max ? min.ToString(Inv) : min + " to " + max) + " arguments, not " + a.Length);
        }

        private static string Text(object v) => ExpressionEvaluator.ToText(v);

        private static int Int(object v) => Convert.ToInt32(Number(v), Inv);

        private static double Dbl(object v) => Convert.ToDouble(Number(v), Inv);

        private static object Number(object v)
        {
            if (v is string s) return decimal.Parse(s.Trim(), NumberStyles.Float, s.IndexOf(',') >= 0 && s.IndexOf('.') < 0 ? CultureInfo.CurrentCulture : Inv);
            if (v is Enum) return Convert.ToInt64(v);
            if (v is bool b) return b ? 1 : 0;
            return v;
        }

        private static object Math1(object v, Func<decimal, decimal> onDecimal, Func<double, double> onDouble)
        {
            switch (v)
            {
                case decimal m: return onDecimal(m);
                case int i: return (int)onDecimal(i);
                case long l: return (long)onDecimal(l);
                default: return onDouble(Dbl(v));
            }
        }

        private static int CompareNumbers(object a, object b)
        {
            if (a is string || b is string || a is DateTime || b is DateTime)
                return Comparer<object>.Default.Compare(a, b);
            return Convert.ToDecimal(Number(a), Inv).CompareTo(Convert.ToDecimal(Number(b), Inv));
        }

        private static DateTime Date(object v)
        {
            if (v is DateTime d) return d;
            if (v is DateTimeOffset o) return o.LocalDateTime;
            return DateTime.Parse(Text(v), CultureInfo.CurrentCulture);
        }

        private static DateTime Trunc(DateTime d, long ticks) => new DateTime(d.Ticks - d.Ticks % ticks, d.Kind);

        private static DateTime WeekStart(DateTime d)
        {
            var first = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            int diff = ((int)d.DayOfWeek - (int)first + 7) % 7;
            return d.Date.AddDays(-diff);
        }

        private static DateTime MonthStart(DateTime d) => new DateTime(d.Year, d.Month, 1);

        private static string ReplaceText(string text, string find, string replacement, StringComparison comparison)
        {
            var sb = new StringBuilder();
            int index = 0;
            while (true)
            {
                int found = text.IndexOf(find, index, comparison);
                if (found < 0) break;
                sb.Append(text, index, found - index).Append(replacement);
                index = found + find.Length;
            }
            return sb.Append(text, index, text.Length - index).ToString();
        }
    }
}
