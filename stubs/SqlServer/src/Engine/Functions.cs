// Stand-in for SQL Server (stubs/SqlServer): T-SQL's built-in functions and operators as SQLite
// functions, with T-SQL's rules (case-insensitive text, exact decimals, NULL handling, errors).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer.Engine {
    /// <summary>
    /// A function that SQLite calls. A T-SQL error raised inside it aborts the SQLite statement
    /// (sqlite3_result_error) and is handed on to the session, which reports it to the client.
    /// </summary>
    public abstract class TSqlFunction : SqliteFunction {
        [DllImport("sqlite3")]
        static extern void sqlite3_result_error(IntPtr ctx, byte[] msg, int n);

        static readonly FieldInfo ContextField = typeof(SqliteFunction).GetField("_context", BindingFlags.NonPublic | BindingFlags.Instance);

        protected abstract object Call(object[] a);

        public override object Invoke(object[] args) {
            try {
                object r = Call(args);
                switch (r) {
                    case null: return DBNull.Value;
                    case int i: return (long)i;
                    case bool b: return b ? 1L : 0L;
                    case decimal m: return (double)m;
                    case DateTime d: return SqlType.ToStorage(d);
                    default: return r;
                }
            } catch (Exception ex) {
                return Fail(this, ex as TSqlError ?? (ex.InnerException as TSqlError) ?? new TSqlError(50000, ex.Message));
            }
        }

        /// <summary>Ends the SQLite statement with the error; the session reports it.</summary>
        public static object Fail(SqliteFunction function, TSqlError error) {
            if (Session.Current != null) Session.Current.PendingError = error;
            byte[] msg = Encoding.UTF8.GetBytes(error.Message);
            sqlite3_result_error((IntPtr)ContextField.GetValue(function), msg, msg.Length);
            return error.Message;
        }

        public static void RegisterAll() {
            foreach (Type t in typeof(TSqlFunction).Assembly.GetTypes()) {
                if (t.GetCustomAttributes(typeof(SqliteFunctionAttribute), false).Length > 0) {
                    SqliteFunction.RegisterFunction(t);
                }
            }
        }
    }

    /// <summary>The default collation: case-insensitive, trailing spaces ignored.</summary>
    [SqliteFunction(Name = "CI", FuncType = FunctionType.Collation)]
    public sealed class CaseInsensitiveCollation : SqliteFunction {
        public static readonly CompareInfo Info = CultureInfo.GetCultureInfo("da-DK").CompareInfo;
        public const CompareOptions Options = CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;

        public override int Compare(string a, string b) => Info.Compare(a.TrimEnd(' '), b.TrimEnd(' '), Options);
    }

    static class Fn {
        public static bool IsNull(object v) => v == null || v is DBNull;

        public static string Text(object v) => IsNull(v) ? null : v is string s ? s : SqlType.ToText(v, null);

        public static long Long(object v) => (long)decimal.Truncate(SqlType.ToDecimal(v));

        static object Number(decimal d) => (double)d;

        static bool IsNumber(object v) => v is long || v is double;

        /// <summary>Text used as a number or a date, as T-SQL converts it when the other side is numeric.</summary>
        static object FromText(string s, out bool isDate) {
            isDate = false;
            // Text holding a fraction, such as '1.5', becomes a double here, so '1.5' + 1 gives
            // 2.5 in this stub, unlike SQL Server, which converts the varchar to int and raises
            // error 245. Only text that fails both the number parse and the date parse raises 245
            // here.
            if (decimal.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal d)) {
                return d == decimal.Truncate(d) && Math.Abs(d) < long.MaxValue ? (object)(long)d : (double)d;
            }
            try {
                SqlType.ToDateTime(s);
                isDate = true;
                return s;
            } catch (TSqlError) {
                throw new TSqlError(245, "Conversion failed when converting the varchar value '" + s + "' to data type int.");
            }
        }

        public static object Arith(char op, object a, object b) {
            if (IsNull(a) || IsNull(b)) return DBNull.Value;
            if (op == '+' && a is string sa && b is string sb) return sa + sb;
            if (op == '+' && a is byte[] ba && b is byte[] bb) {
                var r = new byte[ba.Length + bb.Length];
                ba.CopyTo(r, 0);
                bb.CopyTo(r, ba.Length);
                return r;
            }
            bool aDate = false, bDate = false;
            if (a is string ta) a = FromText(ta, out aDate);
            if (b is string tb) b = FromText(tb, out bDate);
            if (aDate || bDate) {
                if (aDate && bDate) throw new TSqlError(8117, "Operand data type datetime is invalid for " + (op == '+' ? "add" : "subtract") + " operator.");
                object date = aDate ? a : b;
                decimal days = SqlType.ToDecimal(aDate ? b : a);
                if (op == '-' && bDate) throw new TSqlError(8117, "Operand data type datetime is invalid for subtract operator.");
                if (op != '+' && op != '-') throw new TSqlError(8117, "Operand data type datetime is invalid for this operator.");
                return SqlType.ToStorage(SqlType.ToDateTime(date).AddDays((double)(op == '-' ? -days : days)));
            }
            if (!IsNumber(a) || !IsNumber(b)) throw new TSqlError(8117, "Operand data type varbinary is invalid for this operator.");
            // Whole numbers arrive as 64-bit longs, and this arithmetic runs in C#'s default
            // unchecked context. A result past int's range is therefore returned as a larger
            // number, and one past long's range wraps. SQL Server instead raises an arithmetic
            // overflow error for int operands.
            if (a is long la && b is long lb) {
                switch (op) {
                    case '+': return la + lb;
                    case '-': return la - lb;
                    case '*': return la * lb;
                    case '/':
                        if (lb == 0) throw DivideByZero();
                        return la / lb;
                    case '%':
                        if (lb == 0) throw DivideByZero();
                        return la % lb;
                }
            }
            decimal x = SqlType.ToDecimal(a), y = SqlType.ToDecimal(b);
            switch (op) {
                case '+': return Number(x + y);
                case '-': return Number(x - y);
                case '*': return Number(x * y);
                case '/':
                    if (y == 0) throw DivideByZero();
                    return Number(x / y);
                default:
                    if (y == 0) throw DivideByZero();
                    return Number(x % y);
            }
        }

        static TSqlError DivideByZero() => new TSqlError(8134, "Divide by zero error encountered.");

        static readonly ConcurrentDictionary<string, Regex> LikeCache = new ConcurrentDictionary<string, Regex>();

        public static object Like(object value, object pattern, object escape) {
            if (IsNull(value) || IsNull(pattern)) return DBNull.Value;
            string p = Text(pattern);
            string esc = IsNull(escape) ? "" : Text(escape);
            Regex re = LikeCache.GetOrAdd(esc + "\u0001" + p, _ => new Regex(LikeToRegex(p, esc), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant));
            return re.IsMatch(Text(value)) ? 1L : 0L;
        }

        static string LikeToRegex(string p, string esc) {
            var sb = new StringBuilder("^");
            for (int i = 0; i < p.Length; i++) {
                char c = p[i];
                if (esc.Length > 0 && c == esc[0] && i + 1 < p.Length) {
                    sb.Append(Regex.Escape(p[++i].ToString()));
                } else if (c == '%') {
                    sb.Append(".*");
                } else if (c == '_') {
                    sb.Append('.');
                } else if (c == '[') {
                    int end = p.IndexOf(']', i + 1);
                    if (end < 0) {
                        sb.Append("\\[");
                        continue;
                    }
                    string set = p.Substring(i + 1, end - i - 1);
                    sb.Append('[');
                    if (set.StartsWith("^")) {
                        sb.Append('^');
                        set = set.Substring(1);
                    }
                    sb.Append(set.Replace("\\", "\\\\").Replace("[", "\\["));
                    sb.Append(']');
                    i = end;
                } else {
                    sb.Append(Regex.Escape(c.ToString()));
                }
            }
            return sb.Append(" *$").ToString();
        }

        public static int IndexOf(string s, string find, int start) {
            if (start < 0) start = 0;
            if (start > s.Length) return -1;
            return CaseInsensitiveCollation.Info.IndexOf(s, find, start, CaseInsensitiveCollation.Options);
        }

        public static string Replace(string s, string find, string with) {
            if (find.Length == 0) return s;
            var sb = new StringBuilder();
            int pos = 0;
            while (true) {
                int i = IndexOf(s, find, pos);
                if (i < 0) break;
                sb.Append(s, pos, i - pos).Append(with);
                pos = i + find.Length;
            }
            return sb.Append(s.Substring(pos)).ToString();
        }

        public static string Substring(string s, long start, long length) {
            if (length < 0) throw new TSqlError(537, "Invalid length parameter passed to the LEFT or SUBSTRING function.");
            long end = start + length;
            start = Math.Max(start, 1);
            end = Math.Min(end, s.Length + 1);
            return end <= start ? "" : s.Substring((int)start - 1, (int)(end - start));
        }

        // ------------------------------------------------------------ dates

        public static string Part(object p) {
            string s = Text(p).ToLowerInvariant();
            switch (s) {
                case "yy": case "yyyy": return "year";
                case "qq": case "q": return "quarter";
                case "mm": case "m": return "month";
                case "dy": case "y": return "dayofyear";
                case "dd": case "d": return "day";
                case "wk": case "ww": return "week";
                case "dw": case "w": return "weekday";
                case "hh": return "hour";
                case "mi": case "n": return "minute";
                case "ss": case "s": return "second";
                case "ms": return "millisecond";
                case "isowk": case "isoww": return "iso_week";
                default: return s;
            }
        }

        public static DateTime DateAdd(string part, long n, DateTime d) {
            switch (part) {
                case "year": return d.AddYears((int)n);
                case "quarter": return d.AddMonths((int)n * 3);
                case "month": return d.AddMonths((int)n);
                case "dayofyear":
                case "day":
                case "weekday": return d.AddDays(n);
                case "week": return d.AddDays(n * 7);
                case "hour": return d.AddHours(n);
                case "minute": return d.AddMinutes(n);
                case "second": return d.AddSeconds(n);
                case "millisecond": return d.AddMilliseconds(n);
            }
            // Part passes microsecond and nanosecond names through unchanged, and no case above
            // matches them, so they end here with error 155. SQL Server's DATEADD accepts both
            // parts. DateDiff and DatePart below end the same way.
            throw new TSqlError(155, "'" + part + "' is not a recognized dateadd option.");
        }

        public static long DateDiff(string part, DateTime a, DateTime b) {
            switch (part) {
                case "year": return b.Year - a.Year;
                case "quarter": return (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3;
                case "month": return (b.Year - a.Year) * 12 + b.Month - a.Month;
                case "dayofyear":
                case "day":
                case "weekday": return (long)(b.Date - a.Date).TotalDays;
                case "week": return (long)((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7);
                case "hour": return (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
                case "minute": return (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
                case "second": return (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
                case "millisecond": return (long)(b - a).TotalMilliseconds;
            }
            throw new TSqlError(155, "'" + part + "' is not a recognized datediff option.");
        }

        static long Trunc(DateTime d, long unit) => d.Ticks - d.Ticks % unit;

        public static long DatePart(string part, DateTime d) {
            switch (part) {
                case "year": return d.Year;
                case "quarter": return (d.Month - 1) / 3 + 1;
                case "month": return d.Month;
                case "dayofyear": return d.DayOfYear;
                case "day": return d.Day;
                case "week": return (d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1;
                // Days are numbered with Sunday as 1 and Saturday as 7 whatever SET DATEFIRST
                // says. In SQL Server the weekday number follows the session's DATEFIRST setting,
                // and this numbering matches only its us_english default of 7.
                case "weekday": return (int)d.DayOfWeek + 1;
                case "hour": return d.Hour;
                case "minute": return d.Minute;
                case "second": return d.Second;
                case "millisecond": return d.Millisecond;
                case "iso_week": return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(d.AddDays(d.DayOfWeek == DayOfWeek.Sunday ? -3 : 4 - (int)d.DayOfWeek), CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
            }
            throw new TSqlError(155, "'" + part + "' is not a recognized datepart option.");
        }
    }

    // ---------------------------------------------------------------- operators

    [SqliteFunction(Name = "tsql_add", Arguments = 2)]
    sealed class FAdd : TSqlFunction { protected override object Call(object[] a) => Fn.Arith('+', a[0], a[1]); }

    [SqliteFunction(Name = "tsql_sub", Arguments = 2)]
    sealed class FSub : TSqlFunction { protected override object Call(object[] a) => Fn.Arith('-', a[0], a[1]); }

    [SqliteFunction(Name = "tsql_mul", Arguments = 2)]
    sealed class FMul : TSqlFunction { protected override object Call(object[] a) => Fn.Arith('*', a[0], a[1]); }

    [SqliteFunction(Name = "tsql_div", Arguments = 2)]
    sealed class FDiv : TSqlFunction { protected override object Call(object[] a) => Fn.Arith('/', a[0], a[1]); }

    [SqliteFunction(Name = "tsql_mod", Arguments = 2)]
    sealed class FMod : TSqlFunction { protected override object Call(object[] a) => Fn.Arith('%', a[0], a[1]); }

    [SqliteFunction(Name = "tsql_xor", Arguments = 2)]
    sealed class FXor : TSqlFunction { protected override object Call(object[] a) => Fn.IsNull(a[0]) || Fn.IsNull(a[1]) ? null : (object)(Fn.Long(a[0]) ^ Fn.Long(a[1])); }

    [SqliteFunction(Name = "tsql_like", Arguments = -1)]
    sealed class FLike : TSqlFunction { protected override object Call(object[] a) => Fn.Like(a[0], a[1], a.Length > 2 ? a[2] : null); }

    /// <summary>tsql_cast(value, 'type' [, 'from type' [, style]])</summary>
    [SqliteFunction(Name = "tsql_cast", Arguments = -1)]
    sealed class FCast : TSqlFunction {
        protected override object Call(object[] a) {
            SqlType to = SqlType.FromDeclared(Fn.Text(a[1]));
            SqlType from = a.Length > 2 && !Fn.IsNull(a[2]) ? SqlType.FromDeclared(Fn.Text(a[2])) : null;
            int style = a.Length > 3 && !Fn.IsNull(a[3]) ? (int)Fn.Long(a[3]) : -1;
            return SqlType.Convert(a[0], to, from, style);
        }
    }

    /// <summary>TRY_CAST / TRY_CONVERT: NULL where the conversion fails.</summary>
    [SqliteFunction(Name = "tsql_trycast", Arguments = -1)]
    sealed class FTryCast : TSqlFunction {
        protected override object Call(object[] a) {
            try {
                SqlType from = a.Length > 2 && !Fn.IsNull(a[2]) ? SqlType.FromDeclared(Fn.Text(a[2])) : null;
                return SqlType.Convert(a[0], SqlType.FromDeclared(Fn.Text(a[1])), from, a.Length > 3 && !Fn.IsNull(a[3]) ? (int)Fn.Long(a[3]) : -1);
            } catch (TSqlError) {
                return null;
            }
        }
    }

    // ---------------------------------------------------------------- text

    [SqliteFunction(Name = "tsql_len", Arguments = 1)]
    sealed class FLen : TSqlFunction { protected override object Call(object[] a) => Fn.IsNull(a[0]) ? null : (object)(long)Fn.Text(a[0]).TrimEnd(' ').Length; }

    /// <summary>tsql_datalength(value, unicode): bytes, 2 per character for n-types.</summary>
    [SqliteFunction(Name = "tsql_datalength", Arguments = 2)]
    sealed class FDataLength : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0])) return null;
            if (a[0] is byte[] b) return (long)b.Length;
            if (a[0] is long) return 8L;
            if (a[0] is double) return 9L;
            return (long)Fn.Text(a[0]).Length * (Fn.Long(a[1]) != 0 ? 2 : 1);
        }
    }

    [SqliteFunction(Name = "tsql_charindex", Arguments = -1)]
    sealed class FCharIndex : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0]) || Fn.IsNull(a[1])) return null;
            int start = a.Length > 2 && !Fn.IsNull(a[2]) ? (int)Math.Max(1, Fn.Long(a[2])) : 1;
            // An empty search string gives the start position in this stub, because
            // CompareInfo.IndexOf returns the start index for an empty value. For example,
            // CHARINDEX('', 'abc') gives 1 here, where SQL Server gives 0.
            return (long)(Fn.IndexOf(Fn.Text(a[1]), Fn.Text(a[0]), start - 1) + 1);
        }
    }

    [SqliteFunction(Name = "tsql_patindex", Arguments = 2)]
    sealed class FPatIndex : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0]) || Fn.IsNull(a[1])) return null;
            string p = Fn.Text(a[0]), s = Fn.Text(a[1]);
            if (!p.StartsWith("%")) return (long)Fn.Like(s, p, null) == 1 ? 1L : 0L;
            for (int i = 0; i < s.Length; i++) {
                if ((long)Fn.Like(s.Substring(i), p.Substring(1), null) == 1) return (long)(i + 1);
            }
            return 0L;
        }
    }

    [SqliteFunction(Name = "tsql_left", Arguments = 2)]
    sealed class FLeft : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0]) || Fn.IsNull(a[1])) return null;
            string s = Fn.Text(a[0]);
            long n = Fn.Long(a[1]);
            if (n < 0) throw new TSqlError(536, "Invalid length parameter passed to the left function.");
            return s.Substring(0, (int)Math.Min(n, s.Length));
        }
    }

    [SqliteFunction(Name = "tsql_right", Arguments = 2)]
    sealed class FRight : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0]) || Fn.IsNull(a[1])) return null;
            string s = Fn.Text(a[0]);
            long n = Fn.Long(a[1]);
            if (n < 0) throw new TSqlError(536, "Invalid length parameter passed to the right function.");
            return s.Substring(s.Length - (int)Math.Min(n, s.Length));
        }
    }

    [SqliteFunction(Name = "tsql_substring", Arguments = 3)]
    sealed class FSubstring : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0]) || Fn.IsNull(a[1]) || Fn.IsNull(a[2])) return null;
            if (a[0] is byte[] b) {
                string s = SqlType.Latin1.GetString(b);
                return SqlType.Latin1.GetBytes(Fn.Substring(s, Fn.Long(a[1]), Fn.Long(a[2])));
            }
            return Fn.Substring(Fn.Text(a[0]), Fn.Long(a[1]), Fn.Long(a[2]));
        }
    }

    [SqliteFunction(Name = "tsql_upper", Arguments = 1)]
    sealed class FUpper : TSqlFunction { protected override object Call(object[] a) => Fn.Text(a[0])?.ToUpper(CultureInfo.InvariantCulture); }

    [SqliteFunction(Name = "tsql_lower", Arguments = 1)]
    sealed class FLower : TSqlFunction { protected override object Call(object[] a) => Fn.Text(a[0])?.ToLower(CultureInfo.InvariantCulture); }

    [SqliteFunction(Name = "tsql_ltrim", Arguments = 1)]
    sealed class FLTrim : TSqlFunction { protected override object Call(object[] a) => Fn.Text(a[0])?.TrimStart(' '); }

    [SqliteFunction(Name = "tsql_rtrim", Arguments = 1)]
    sealed class FRTrim : TSqlFunction { protected override object Call(object[] a) => Fn.Text(a[0])?.TrimEnd(' '); }

    [SqliteFunction(Name = "tsql_trim", Arguments = 1)]
    sealed class FTrim : TSqlFunction { protected override object Call(object[] a) => Fn.Text(a[0])?.Trim(' '); }

    [SqliteFunction(Name = "tsql_replace", Arguments = 3)]
    sealed class FReplace : TSqlFunction {
        protected override object Call(object[] a) => Fn.IsNull(a[0]) || Fn.IsNull(a[1]) || Fn.IsNull(a[2]) ? null : Fn.Replace(Fn.Text(a[0]), Fn.Text(a[1]), Fn.Text(a[2]));
    }

    [SqliteFunction(Name = "tsql_replicate", Arguments = 2)]
    sealed class FReplicate : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0]) || Fn.IsNull(a[1])) return null;
            long n = Fn.Long(a[1]);
            if (n < 0) return null;
            var sb = new StringBuilder();
            for (long i = 0; i < n; i++) sb.Append(Fn.Text(a[0]));
            return sb.ToString();
        }
    }

    [SqliteFunction(Name = "tsql_space", Arguments = 1)]
    sealed class FSpace : TSqlFunction { protected override object Call(object[] a) => Fn.IsNull(a[0]) || Fn.Long(a[0]) < 0 ? null : new string(' ', (int)Fn.Long(a[0])); }

    [SqliteFunction(Name = "tsql_reverse", Arguments = 1)]
    sealed class FReverse : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0])) return null;
            char[] c = Fn.Text(a[0]).ToCharArray();
            Array.Reverse(c);
            return new string(c);
        }
    }

    [SqliteFunction(Name = "tsql_stuff", Arguments = 4)]
    sealed class FStuff : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0]) || Fn.IsNull(a[1]) || Fn.IsNull(a[2])) return null;
            string s = Fn.Text(a[0]);
            long start = Fn.Long(a[1]), len = Fn.Long(a[2]);
            if (start < 1 || start > s.Length || len < 0) return null;
            len = Math.Min(len, s.Length - start + 1);
            return s.Substring(0, (int)start - 1) + (Fn.Text(a[3]) ?? "") + s.Substring((int)(start - 1 + len));
        }
    }

    [SqliteFunction(Name = "tsql_concat", Arguments = -1)]
    sealed class FConcat : TSqlFunction {
        protected override object Call(object[] a) {
            var sb = new StringBuilder();
            foreach (object v in a) sb.Append(Fn.Text(v));
            return sb.ToString();
        }
    }

    /// <summary>Text as FOR XML PATH writes it: &amp;, &lt; and &gt; escaped.</summary>
    [SqliteFunction(Name = "tsql_xmltext", Arguments = 1)]
    sealed class FXmlText : TSqlFunction {
        protected override object Call(object[] a) => Fn.Text(a[0])?.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\r", "&#x0D;");
    }

    [SqliteFunction(Name = "tsql_isnumeric", Arguments = 1)]
    sealed class FIsNumeric : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0])) return 0L;
            if (!(a[0] is string s)) return 1L;
            // The invariant culture's currency symbol is the generic sign ¤, not $. So text such
            // as '$12', and a lone '+', '-' or '$', give 0 in this stub, while SQL Server's
            // ISNUMERIC gives 1 for them. Thousands separators are not allowed either, so '1,000'
            // gives 0 here and 1 in SQL Server.
            return decimal.TryParse(s.Trim(), NumberStyles.Float | NumberStyles.AllowCurrencySymbol, CultureInfo.InvariantCulture, out _) ? 1L : 0L;
        }
    }

    [SqliteFunction(Name = "tsql_isdate", Arguments = 1)]
    sealed class FIsDate : TSqlFunction {
        protected override object Call(object[] a) {
            if (!(a[0] is string s)) return 0L;
            try {
                SqlType.ToDateTime(s);
                return 1L;
            } catch (TSqlError) {
                return 0L;
            }
        }
    }

    // ---------------------------------------------------------------- numbers

    [SqliteFunction(Name = "tsql_round", Arguments = -1)]
    sealed class FRound : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0]) || Fn.IsNull(a[1])) return null;
            int n = (int)Fn.Long(a[1]);
            bool truncate = a.Length > 2 && !Fn.IsNull(a[2]) && Fn.Long(a[2]) != 0;
            decimal d = SqlType.ToDecimal(a[0]);
            decimal factor = 1m;
            for (int i = 0; i < Math.Abs(n); i++) factor *= 10m;
            decimal r = n >= 0
                ? (truncate ? decimal.Truncate(d * factor) / factor : decimal.Round(d, Math.Min(n, 28), MidpointRounding.AwayFromZero))
                : (truncate ? decimal.Truncate(d / factor) : decimal.Round(d / factor, MidpointRounding.AwayFromZero)) * factor;
            return a[0] is long ? (object)(long)r : (double)r;
        }
    }

    [SqliteFunction(Name = "tsql_floor", Arguments = 1)]
    sealed class FFloor : TSqlFunction { protected override object Call(object[] a) => Fn.IsNull(a[0]) ? null : a[0] is long ? a[0] : (object)(double)decimal.Floor(SqlType.ToDecimal(a[0])); }

    [SqliteFunction(Name = "tsql_ceiling", Arguments = 1)]
    sealed class FCeiling : TSqlFunction { protected override object Call(object[] a) => Fn.IsNull(a[0]) ? null : a[0] is long ? a[0] : (object)(double)decimal.Ceiling(SqlType.ToDecimal(a[0])); }

    [SqliteFunction(Name = "tsql_abs", Arguments = 1)]
    sealed class FAbs : TSqlFunction { protected override object Call(object[] a) => Fn.IsNull(a[0]) ? null : a[0] is long l ? Math.Abs(l) : (object)(double)Math.Abs(SqlType.ToDecimal(a[0])); }

    [SqliteFunction(Name = "tsql_sign", Arguments = 1)]
    sealed class FSign : TSqlFunction { protected override object Call(object[] a) => Fn.IsNull(a[0]) ? null : (object)(long)Math.Sign(SqlType.ToDecimal(a[0])); }

    [SqliteFunction(Name = "tsql_power", Arguments = 2)]
    sealed class FPower : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0]) || Fn.IsNull(a[1])) return null;
            double r = Math.Pow(Convert.ToDouble(a[0], CultureInfo.InvariantCulture), Convert.ToDouble(a[1], CultureInfo.InvariantCulture));
            return a[0] is long ? (object)(long)r : r;
        }
    }

    [SqliteFunction(Name = "tsql_sqrt", Arguments = 1)]
    sealed class FSqrt : TSqlFunction { protected override object Call(object[] a) => Fn.IsNull(a[0]) ? null : (object)Math.Sqrt(Convert.ToDouble(a[0], CultureInfo.InvariantCulture)); }

    /// <summary>SUM with exact decimals; whole numbers stay whole.</summary>
    [SqliteFunction(Name = "tsql_sum", Arguments = 1, FuncType = FunctionType.Aggregate)]
    sealed class FSum : SqliteFunction {
        sealed class State { public decimal Sum; public bool Any, Real; }

        public override void Step(object[] args, int stepNumber, ref object contextData) {
            var st = contextData as State ?? new State();
            contextData = st;
            if (Fn.IsNull(args[0])) return;
            st.Any = true;
            if (!(args[0] is long)) st.Real = true;
            st.Sum += SqlType.ToDecimal(args[0] is string s ? (object)double.Parse(s, CultureInfo.InvariantCulture) : args[0]);
        }

        public override object Final(object contextData) {
            var st = contextData as State;
            if (st == null || !st.Any) return DBNull.Value;
            return st.Real ? (object)(double)st.Sum : (long)st.Sum;
        }
    }

    /// <summary>The value of a scalar subquery; more than one row is T-SQL's error 512.</summary>
    [SqliteFunction(Name = "tsql_one", Arguments = 1, FuncType = FunctionType.Aggregate)]
    sealed class FOne : SqliteFunction {
        sealed class State { public object Value = DBNull.Value; public int Count; }

        public override void Step(object[] args, int stepNumber, ref object contextData) {
            var st = contextData as State ?? new State();
            contextData = st;
            st.Count++;
            st.Value = args[0];
        }

        public override object Final(object contextData) {
            var st = contextData as State;
            if (st == null || st.Count == 0) return DBNull.Value;
            if (st.Count > 1) {
                return TSqlFunction.Fail(this, new TSqlError(512, "Subquery returned more than 1 value. This is not permitted when the subquery follows =, !=, <, <= , >, >= or when the subquery is used as an expression."));
            }
            return st.Value;
        }
    }

    /// <summary>AVG: whole numbers give a whole (truncated) average, as T-SQL's AVG(int) does.</summary>
    [SqliteFunction(Name = "tsql_avg", Arguments = 1, FuncType = FunctionType.Aggregate)]
    sealed class FAvg : SqliteFunction {
        sealed class State { public decimal Sum; public long Count; public bool Real; }

        public override void Step(object[] args, int stepNumber, ref object contextData) {
            var st = contextData as State ?? new State();
            contextData = st;
            if (Fn.IsNull(args[0])) return;
            st.Count++;
            if (!(args[0] is long)) st.Real = true;
            st.Sum += SqlType.ToDecimal(args[0]);
        }

        public override object Final(object contextData) {
            var st = contextData as State;
            if (st == null || st.Count == 0) return DBNull.Value;
            return st.Real ? (object)(double)(st.Sum / st.Count) : (long)decimal.Truncate(st.Sum / st.Count);
        }
    }

    // ---------------------------------------------------------------- dates

    [SqliteFunction(Name = "tsql_getdate", Arguments = 0)]
    sealed class FGetDate : TSqlFunction { protected override object Call(object[] a) => DateTime.Now; }

    [SqliteFunction(Name = "tsql_getutcdate", Arguments = 0)]
    sealed class FGetUtcDate : TSqlFunction { protected override object Call(object[] a) => DateTime.UtcNow; }

    [SqliteFunction(Name = "tsql_newid", Arguments = 0)]
    sealed class FNewId : TSqlFunction { protected override object Call(object[] a) => Guid.NewGuid().ToString().ToUpperInvariant(); }

    [SqliteFunction(Name = "tsql_dateadd", Arguments = 3)]
    sealed class FDateAdd : TSqlFunction {
        protected override object Call(object[] a) => Fn.IsNull(a[1]) || Fn.IsNull(a[2]) ? null : (object)Fn.DateAdd(Fn.Part(a[0]), Fn.Long(a[1]), SqlType.ToDateTime(a[2]));
    }

    [SqliteFunction(Name = "tsql_datediff", Arguments = 3)]
    sealed class FDateDiff : TSqlFunction {
        protected override object Call(object[] a) => Fn.IsNull(a[1]) || Fn.IsNull(a[2]) ? null : (object)Fn.DateDiff(Fn.Part(a[0]), SqlType.ToDateTime(a[1]), SqlType.ToDateTime(a[2]));
    }

    [SqliteFunction(Name = "tsql_datepart", Arguments = 2)]
    sealed class FDatePart : TSqlFunction {
        protected override object Call(object[] a) => Fn.IsNull(a[1]) ? null : (object)Fn.DatePart(Fn.Part(a[0]), SqlType.ToDateTime(a[1]));
    }

    [SqliteFunction(Name = "tsql_datename", Arguments = 2)]
    sealed class FDateName : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[1])) return null;
            DateTime d = SqlType.ToDateTime(a[1]);
            string part = Fn.Part(a[0]);
            if (part == "month") return d.ToString("MMMM", CultureInfo.InvariantCulture);
            if (part == "weekday") return d.ToString("dddd", CultureInfo.InvariantCulture);
            return Fn.DatePart(part, d).ToString(CultureInfo.InvariantCulture);
        }
    }

    [SqliteFunction(Name = "tsql_eomonth", Arguments = -1)]
    sealed class FEoMonth : TSqlFunction {
        protected override object Call(object[] a) {
            if (Fn.IsNull(a[0])) return null;
            DateTime d = SqlType.ToDateTime(a[0]).Date;
            if (a.Length > 1 && !Fn.IsNull(a[1])) d = d.AddMonths((int)Fn.Long(a[1]));
            return new DateTime(d.Year, d.Month, 1).AddMonths(1).AddDays(-1);
        }
    }

    [SqliteFunction(Name = "tsql_datefromparts", Arguments = 3)]
    sealed class FDateFromParts : TSqlFunction {
        /// <summary>
        /// An impossible date, such as month 13, makes the DateTime constructor throw
        /// ArgumentOutOfRangeException. Invoke turns that into error 50000 carrying the .NET
        /// message, rather than SQL Server's own error for arguments that cannot build a date.
        /// </summary>
        protected override object Call(object[] a) => Fn.IsNull(a[0]) || Fn.IsNull(a[1]) || Fn.IsNull(a[2]) ? null : (object)new DateTime((int)Fn.Long(a[0]), (int)Fn.Long(a[1]), (int)Fn.Long(a[2]));
    }

    // ---------------------------------------------------------------- session, catalogue, routines

    /// <summary>A scalar user-defined function: tsql_udf('name', args...).</summary>
    [SqliteFunction(Name = "tsql_udf", Arguments = -1)]
    sealed class FUdf : TSqlFunction {
        protected override object Call(object[] a) {
            var args = new object[a.Length - 1];
            Array.Copy(a, 1, args, 0, args.Length);
            return Session.Current.CallFunction(Fn.Text(a[0]), args);
        }
    }

    /// <summary>tsql_var('name'): a variable's current value (used where a statement assigns variables).</summary>
    [SqliteFunction(Name = "tsql_var", Arguments = 1)]
    sealed class FVar : TSqlFunction { protected override object Call(object[] a) => Session.Current.GetVariable(Fn.Text(a[0])); }

    /// <summary>tsql_assign('name', value): SELECT @v = value, row by row.</summary>
    [SqliteFunction(Name = "tsql_assign", Arguments = 2)]
    sealed class FAssign : TSqlFunction {
        protected override object Call(object[] a) {
            Session.Current.SetVariable(Fn.Text(a[0]), a[1]);
            return null;
        }
    }

    /// <summary>tsql_global('rowcount' | 'identity' | ...): @@ROWCOUNT and its kin, SCOPE_IDENTITY(), ERROR_MESSAGE() ...</summary>
    [SqliteFunction(Name = "tsql_global", Arguments = 1)]
    sealed class FGlobal : TSqlFunction { protected override object Call(object[] a) => Session.Current.Global(Fn.Text(a[0])); }

    [SqliteFunction(Name = "tsql_object_id", Arguments = -1)]
    sealed class FObjectId : TSqlFunction {
        protected override object Call(object[] a) => Fn.IsNull(a[0]) ? null : Session.Current.Catalog.ObjectId(Fn.Text(a[0]), a.Length > 1 ? Fn.Text(a[1]) : null);
    }

    [SqliteFunction(Name = "tsql_object_name", Arguments = 1)]
    sealed class FObjectName : TSqlFunction { protected override object Call(object[] a) => Fn.IsNull(a[0]) ? null : Session.Current.Catalog.ObjectName(Fn.Long(a[0])); }

    [SqliteFunction(Name = "tsql_col_length", Arguments = 2)]
    sealed class FColLength : TSqlFunction {
        protected override object Call(object[] a) => Fn.IsNull(a[0]) || Fn.IsNull(a[1]) ? null : Session.Current.Catalog.ColumnLength(Fn.Text(a[0]), Fn.Text(a[1]));
    }
}
