// Stand-in for SQL Server (stubs/SqlServer): the T-SQL data types, and the conversions between
// client values, the values kept in SQLite and the values sent back to the client.
using System;
using System.Globalization;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer.Engine {
    public enum TypeKind {
        Unknown, Bit, TinyInt, SmallInt, Int, BigInt, Decimal, Money, Float, Real,
        DateTime, Date, NVarChar, VarChar, NChar, Char, NText, Text, Xml,
        VarBinary, Binary, Image, UniqueIdentifier
    }

    /// <summary>
    /// A T-SQL type. Length is in characters (or bytes for binary types), -1 for (max).
    /// Tables keep the canonical spelling (Declared) as SQLite's declared column type, so the
    /// type comes back from the SQLite catalogue and from a result column's declared type.
    /// </summary>
    public sealed class SqlType {
        public readonly TypeKind Kind;
        public readonly int Length;
        public readonly int Precision;
        public readonly int Scale;

        public SqlType(TypeKind kind, int length = 0, int precision = 0, int scale = 0) {
            Kind = kind;
            Length = length;
            Precision = precision;
            Scale = scale;
        }

        public static readonly SqlType Unknown = new SqlType(TypeKind.Unknown);
        public static readonly SqlType Int = new SqlType(TypeKind.Int);
        public static readonly SqlType BigInt = new SqlType(TypeKind.BigInt);
        public static readonly SqlType Bit = new SqlType(TypeKind.Bit);
        public static readonly SqlType Float = new SqlType(TypeKind.Float);
        public static readonly SqlType DateTime = new SqlType(TypeKind.DateTime);
        public static readonly SqlType NVarCharMax = new SqlType(TypeKind.NVarChar, -1);
        public static readonly SqlType VarBinaryMax = new SqlType(TypeKind.VarBinary, -1);
        public static readonly SqlType Guid = new SqlType(TypeKind.UniqueIdentifier);

        public static SqlType NVarChar(int length) => new SqlType(TypeKind.NVarChar, length);
        /// <summary>
        /// Precision is clamped to 1 through 38, a negative scale becomes 0, and a scale larger
        /// than the precision passes. SQL Server rejects such declarations with an error instead.
        /// </summary>
        public static SqlType Decimal(int precision, int scale) => new SqlType(TypeKind.Decimal, 0, Math.Min(38, Math.Max(1, precision)), Math.Max(0, scale));

        public bool IsKnown => Kind != TypeKind.Unknown;
        public bool IsString => Kind >= TypeKind.NVarChar && Kind <= TypeKind.Xml;
        public bool IsUnicode => Kind == TypeKind.NVarChar || Kind == TypeKind.NChar || Kind == TypeKind.NText || Kind == TypeKind.Xml;
        public bool IsBinary => Kind >= TypeKind.VarBinary && Kind <= TypeKind.Image;
        public bool IsInteger => Kind >= TypeKind.Bit && Kind <= TypeKind.BigInt;
        public bool IsExactNumeric => IsInteger || Kind == TypeKind.Decimal || Kind == TypeKind.Money;
        public bool IsNumeric => Kind >= TypeKind.Bit && Kind <= TypeKind.Real;
        public bool IsDate => Kind == TypeKind.DateTime || Kind == TypeKind.Date;
        public bool IsMax => Length == -1 || Kind == TypeKind.Text || Kind == TypeKind.NText || Kind == TypeKind.Image || Kind == TypeKind.Xml;

        /// <summary>The scale of an exact numeric, which decides how a value is rounded.</summary>
        public int EffectiveScale => Kind == TypeKind.Money ? 4 : Kind == TypeKind.Decimal ? Scale : 0;

        /// <summary>The name as INFORMATION_SCHEMA and error messages give it.</summary>
        public string Name {
            get {
                switch (Kind) {
                    case TypeKind.Unknown: return "sql_variant";
                    case TypeKind.UniqueIdentifier: return "uniqueidentifier";
                    default: return Kind.ToString().ToLowerInvariant();
                }
            }
        }

        /// <summary>The declared type written into SQLite's catalogue; (max) is written (-1).</summary>
        public string Declared {
            get {
                switch (Kind) {
                    case TypeKind.Decimal: return "decimal(" + Precision + "," + Scale + ")";
                    case TypeKind.NVarChar:
                    case TypeKind.VarChar:
                    case TypeKind.NChar:
                    case TypeKind.Char:
                    case TypeKind.VarBinary:
                    case TypeKind.Binary: return Name + "(" + Length + ")";
                    default: return Name;
                }
            }
        }

        public override string ToString() => Declared.Replace("(-1)", "(max)");

        /// <summary>T-SQL's data type precedence: the higher one wins in an expression.</summary>
        public int Precedence {
            get {
                switch (Kind) {
                    case TypeKind.DateTime: return 30;
                    case TypeKind.Date: return 29;
                    case TypeKind.Float: return 28;
                    case TypeKind.Real: return 27;
                    case TypeKind.Decimal: return 26;
                    case TypeKind.Money: return 25;
                    case TypeKind.BigInt: return 24;
                    case TypeKind.Int: return 23;
                    case TypeKind.SmallInt: return 22;
                    case TypeKind.TinyInt: return 21;
                    case TypeKind.Bit: return 20;
                    case TypeKind.NText: return 19;
                    case TypeKind.Text: return 18;
                    case TypeKind.Image: return 17;
                    case TypeKind.UniqueIdentifier: return 16;
                    // xml ranks here below the numeric and date types. In SQL Server's precedence
                    // it sits above them, just below sql_variant.
                    case TypeKind.Xml: return 15;
                    case TypeKind.NVarChar: return 14;
                    case TypeKind.NChar: return 13;
                    case TypeKind.VarChar: return 12;
                    case TypeKind.Char: return 11;
                    case TypeKind.VarBinary: return 10;
                    case TypeKind.Binary: return 9;
                    default: return 0;
                }
            }
        }

        /// <summary>The type of an expression that combines a and b (CASE, COALESCE, arithmetic).</summary>
        public static SqlType Combine(SqlType a, SqlType b) {
            if (a == null || !a.IsKnown) return b ?? Unknown;
            if (b == null || !b.IsKnown) return a;
            // Decimal results follow the CASE/UNION rule here even for arithmetic. SQL Server
            // widens + and - by one digit of precision and gives p1+p2+1 for *, so arithmetic
            // results here can carry less precision than SQL Server gives.
            if (a.Kind == TypeKind.Decimal && b.Kind == TypeKind.Decimal) {
                int scale = Math.Max(a.Scale, b.Scale);
                return Decimal(Math.Max(a.Precision - a.Scale, b.Precision - b.Scale) + scale, scale);
            }
            if (a.Kind == TypeKind.Decimal && b.IsInteger) return a;
            if (b.Kind == TypeKind.Decimal && a.IsInteger) return b;
            if (a.IsString && b.IsString) {
                var kind = a.IsUnicode || b.IsUnicode ? TypeKind.NVarChar : TypeKind.VarChar;
                int len = a.IsMax || b.IsMax ? -1 : Math.Max(a.Length, b.Length);
                return new SqlType(kind, len);
            }
            return a.Precedence >= b.Precedence ? a : b;
        }

        /// <summary>Reads a declared type such as "nvarchar(40)", "decimal(15,2)" or "INTEGER".</summary>
        public static SqlType FromDeclared(string declared) {
            if (string.IsNullOrWhiteSpace(declared)) return Unknown;
            string s = declared.Trim().ToLowerInvariant();
            int[] args = new int[0];
            int p = s.IndexOf('(');
            if (p >= 0) {
                string inner = s.Substring(p + 1).TrimEnd(')', ' ');
                s = s.Substring(0, p).Trim();
                var parts = inner.Split(',');
                args = new int[parts.Length];
                for (int i = 0; i < parts.Length; i++) {
                    string part = parts[i].Trim();
                    args[i] = part == "max" ? -1 : int.TryParse(part, out int v) ? v : 0;
                }
            }
            return FromName(s, args);
        }

        public static SqlType FromName(string name, int[] args) {
            int a0 = args.Length > 0 ? args[0] : 0;
            int a1 = args.Length > 1 ? args[1] : 0;
            switch (name) {
                case "int":
                case "integer": return Int;
                case "bigint": return BigInt;
                case "smallint": return new SqlType(TypeKind.SmallInt);
                case "tinyint": return new SqlType(TypeKind.TinyInt);
                case "bit": return Bit;
                case "decimal":
                case "numeric":
                case "dec": return args.Length == 0 ? Decimal(18, 0) : Decimal(a0, a1);
                case "money":
                // smallmoney shares the money type here, so its narrower range of about ±214,748
                // is not enforced as it is in SQL Server.
                case "smallmoney": return new SqlType(TypeKind.Money);
                case "float": return a0 > 0 && a0 <= 24 ? new SqlType(TypeKind.Real) : Float;
                case "real": return new SqlType(TypeKind.Real);
                case "datetime":
                // datetime2, smalldatetime and datetimeoffset all become datetime here. Fractions
                // finer than milliseconds and the time-zone offset are lost, unlike SQL Server,
                // which keeps them.
                case "datetime2":
                case "smalldatetime":
                case "datetimeoffset": return DateTime;
                case "date": return new SqlType(TypeKind.Date);
                case "nvarchar": return new SqlType(TypeKind.NVarChar, args.Length == 0 ? 1 : a0);
                case "varchar": return new SqlType(TypeKind.VarChar, args.Length == 0 ? 1 : a0);
                case "nchar": return new SqlType(TypeKind.NChar, args.Length == 0 ? 1 : a0);
                case "char": return new SqlType(TypeKind.Char, args.Length == 0 ? 1 : a0);
                case "ntext": return new SqlType(TypeKind.NText, -1);
                case "text": return new SqlType(TypeKind.Text, -1);
                case "xml": return new SqlType(TypeKind.Xml, -1);
                case "sysname": return NVarChar(128);
                case "varbinary": return new SqlType(TypeKind.VarBinary, args.Length == 0 ? 1 : a0);
                case "binary": return new SqlType(TypeKind.Binary, args.Length == 0 ? 1 : a0);
                case "image": return new SqlType(TypeKind.Image, -1);
                case "uniqueidentifier": return Guid;
                case "timestamp":
                // timestamp and rowversion are plain binary(8) columns here. SQL Server fills them
                // itself and bumps them on every insert and update.
                case "rowversion": return new SqlType(TypeKind.Binary, 8);
                default: return null;
            }
        }

        /// <summary>The type that a T-SQL type reference names; unknown types are an error.</summary>
        public static SqlType FromReference(DataTypeReference reference) {
            string name = reference.Name.BaseIdentifier.Value.ToLowerInvariant();
            var args = new System.Collections.Generic.List<int>();
            if (reference is ParameterizedDataTypeReference p) {
                foreach (Literal lit in p.Parameters) {
                    args.Add(lit.LiteralType == LiteralType.Max ? -1 : int.Parse(lit.Value, CultureInfo.InvariantCulture));
                }
            }
            SqlType type = reference is XmlDataTypeReference ? new SqlType(TypeKind.Xml, -1) : FromName(name, args.ToArray());
            if (type == null) {
                throw new TSqlError(2715, "Column, parameter, or variable: cannot find data type " + reference.Name.BaseIdentifier.Value + ".");
            }
            return type;
        }

        // ---------------------------------------------------------------- values

        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// The value SQLite keeps for a client value: dates as text in DateFormat, bit as 0/1,
        /// decimals as REAL, GUIDs as upper-case text.
        /// </summary>
        public static object ToStorage(object value) {
            switch (value) {
                case null: return DBNull.Value;
                case DBNull _: return DBNull.Value;
                case DateTime d: return d.ToString(DateFormat, CultureInfo.InvariantCulture);
                case DateTimeOffset o: return o.DateTime.ToString(DateFormat, CultureInfo.InvariantCulture);
                case bool b: return b ? 1L : 0L;
                // Decimals are kept as doubles, so only about 15 significant digits survive. SQL
                // Server's decimal keeps up to 38 digits exactly.
                case decimal m: return (double)m;
                case float f: return (double)(decimal)f;
                case Guid g: return g.ToString().ToUpperInvariant();
                case int i: return (long)i;
                case short s: return (long)s;
                case byte by: return (long)by;
                case TimeSpan t: return t.ToString();
                case char[] cs: return new string(cs);
                default: return value;
            }
        }

        /// <summary>
        /// Converts a stored value to the storage form of type t, as CAST/CONVERT and an assignment
        /// to a typed variable or column do. from is the static type of the value, when known.
        /// </summary>
        public static object Convert(object value, SqlType t, SqlType from = null, int style = -1) {
            value = ToStorage(value);
            if (value is DBNull || t == null || !t.IsKnown) return value;
            from = from ?? Unknown;
            try {
                if (t.IsInteger) {
                    if (t.Kind == TypeKind.Bit) {
                        if (value is string bs) {
                            bs = bs.Trim();
                            if (bs.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                            if (bs.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                        }
                        return ToDecimal(value, t) != 0m ? 1L : 0L;
                    }
                    decimal d = ToDecimal(value, t);
                    if (!(value is string) && d != decimal.Truncate(d)) d = decimal.Truncate(d);
                    long l = (long)d;
                    CheckRange(l, t);
                    return l;
                }
                if (t.Kind == TypeKind.Decimal || t.Kind == TypeKind.Money) {
                    decimal d = decimal.Round(ToDecimal(value, t), t.EffectiveScale, MidpointRounding.AwayFromZero);
                    // Only decimal gets the overflow check. A money value beyond SQL Server's
                    // range of about ±922 trillion passes here, where SQL Server raises an
                    // arithmetic overflow.
                    if (t.Kind == TypeKind.Decimal && Math.Abs(d) >= Pow10(t.Precision - t.Scale)) {
                        throw new TSqlError(8115, "Arithmetic overflow error converting " + from.Name + " to data type numeric.");
                    }
                    return (double)d;
                }
                if (t.Kind == TypeKind.Float || t.Kind == TypeKind.Real) {
                    if (value is string fs) return double.Parse(fs.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
                    return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
                if (t.IsDate) {
                    DateTime dt = ToDateTime(value, style);
                    if (t.Kind == TypeKind.Date) dt = dt.Date;
                    // Milliseconds are kept as given, and dates before 1753 pass. SQL Server's
                    // datetime rounds to steps of 1/300 second (.000, .003, .007) and rejects
                    // those early dates.
                    return dt.ToString(DateFormat, CultureInfo.InvariantCulture);
                }
                if (t.Kind == TypeKind.UniqueIdentifier) {
                    if (value is byte[] gb) return new Guid(gb).ToString().ToUpperInvariant();
                    return System.Guid.Parse(value.ToString()).ToString().ToUpperInvariant();
                }
                if (t.IsBinary) {
                    if (value is byte[] bytes) return Fit(bytes, t);
                    if (value is string str) return Fit(t.IsUnicode || from.IsUnicode ? Encoding.Unicode.GetBytes(str) : Latin1.GetBytes(str), t);
                    if (value is long lv) {
                        var b = BitConverter.GetBytes(from.Kind == TypeKind.BigInt ? lv : (int)lv);
                        Array.Reverse(b);
                        return b;
                    }
                    throw Conversion(value, from, t);
                }
                if (t.IsString) {
                    string s = ToText(value, from, style);
                    // Text is cut to the length without an error, as CAST does in SQL Server. This
                    // method raises nothing for an over-long value assigned to a column, where SQL
                    // Server raises error 8152.
                    if (t.Length > 0 && s.Length > t.Length) s = s.Substring(0, t.Length);
                    return s;
                }
            } catch (TSqlError) {
                throw;
            } catch (Exception) {
                throw Conversion(value, from, t);
            }
            return value;
        }

        public static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        static byte[] Fit(byte[] bytes, SqlType t) {
            if (t.Length > 0 && bytes.Length > t.Length) Array.Resize(ref bytes, t.Length);
            return bytes;
        }

        static void CheckRange(long l, SqlType t) {
            long min = long.MinValue, max = long.MaxValue;
            switch (t.Kind) {
                case TypeKind.Int: min = int.MinValue; max = int.MaxValue; break;
                case TypeKind.SmallInt: min = short.MinValue; max = short.MaxValue; break;
                case TypeKind.TinyInt: min = 0; max = 255; break;
            }
            if (l < min || l > max) throw new TSqlError(8115, "Arithmetic overflow error converting expression to data type " + t.Name + ".");
        }

        static decimal Pow10(int n) {
            decimal r = 1m;
            for (int i = 0; i < n && i < 28; i++) r *= 10m;
            return n >= 29 ? decimal.MaxValue : r;
        }

        public static TSqlError Conversion(object value, SqlType from, SqlType to) {
            string fromName = from != null && from.IsKnown ? from.Name : value is string ? "nvarchar" : value is double ? "numeric" : "int";
            if (value is string) {
                return new TSqlError(245, "Conversion failed when converting the " + fromName + " value '" + value + "' to data type " + to.Name + ".");
            }
            return new TSqlError(8114, "Error converting data type " + fromName + " to " + to.Name + ".");
        }

        /// <summary>A stored value as a decimal: doubles keep 15 significant digits, as the
        /// decimals they came from had.</summary>
        public static decimal ToDecimal(object value, SqlType target = null) {
            switch (value) {
                case long l: return l;
                case double d: return (decimal)d;
                case decimal m: return m;
                case int i: return i;
                case bool b: return b ? 1 : 0;
                case string s:
                    s = s.Trim();
                    if (decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal r)) {
                        if (target != null && target.IsInteger && r != decimal.Truncate(r)) {
                            throw new TSqlError(245, "Conversion failed when converting the varchar value '" + s + "' to data type " + target.Name + ".");
                        }
                        return r;
                    }
                    throw new TSqlError(target != null && target.IsInteger ? 245 : 8114,
                        target != null && target.IsInteger
                            ? "Conversion failed when converting the varchar value '" + s + "' to data type " + target.Name + "."
                            : "Error converting data type varchar to numeric.");
                case byte[] bytes:
                    long v = 0;
                    foreach (byte x in bytes) v = (v << 8) | x;
                    return v;
                default: return System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
        }

        static readonly string[] DateFormats = {
            "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd", "yyyyMMdd", "yyyy-M-d H:m:s.FFFFFFF", "yyyy-M-d H:m:s",
            "yyyy-M-d H:m", "yyyy-M-d", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd HH:mm:ss.FFF", "yyyyMMdd HH:mm:ss",
            "yyyyMMdd HH:mm", "yyyy/M/d", "yyyy/M/d H:m:s", "yyyy.M.d", "M/d/yyyy", "M/d/yyyy H:m:s", "M/d/yyyy h:m:s tt", "MMM d yyyy h:mmtt",
            "MMM d yyyy", "d MMM yyyy", "HH:mm:ss", "HH:mm"
        };

        /// <summary>Reads a date from its stored text (or the text a client wrote) in T-SQL's
        /// formats; style 103/104/105 read day first.</summary>
        public static DateTime ToDateTime(object value, int style = -1) {
            switch (value) {
                case DateTime d: return d;
                case long l: return new DateTime(1900, 1, 1).AddDays(l);
                case double dbl: return new DateTime(1900, 1, 1).AddDays(dbl);
                case string s:
                    s = s.Trim();
                    if (style == 103 || style == 104 || style == 105 || style == 3 || style == 4 || style == 5) {
                        if (System.DateTime.TryParseExact(s, new[] { "d/M/yyyy", "d.M.yyyy", "d-M-yyyy", "d/M/yy", "d.M.yy", "d-M-yy", "d/M/yyyy H:m:s", "d-M-yyyy H:m:s" },
                            CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dmy)) return dmy;
                    }
                    if (System.DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime r)) {
                        return r.Year == 1 && r.Month == 1 && r.Day == 1 && !s.Contains("-") && !s.Contains("/") ? new DateTime(1900, 1, 1).Add(r.TimeOfDay) : r;
                    }
                    throw new TSqlError(241, "Conversion failed when converting date and/or time from character string.");
                default: throw new TSqlError(529, "Explicit conversion to datetime is not allowed.");
            }
        }

        /// <summary>A stored value as T-SQL text: decimals keep their scale, dates follow the style.</summary>
        public static string ToText(object value, SqlType from, int style = -1) {
            from = from ?? Unknown;
            switch (value) {
                case string s:
                    if (from.IsDate && style >= 0) return FormatDate(ToDateTime(s), style);
                    if (from.IsDate) return FormatDate(ToDateTime(s), 0);
                    if (from.Kind == TypeKind.UniqueIdentifier) return s.ToUpperInvariant();
                    return s;
                case long l:
                    if (from.IsDate) return FormatDate(ToDateTime(l), style < 0 ? 0 : style);
                    return l.ToString(CultureInfo.InvariantCulture);
                case double d:
                    if (from.Kind == TypeKind.Decimal || from.Kind == TypeKind.Money) {
                        decimal m = decimal.Round((decimal)d, from.EffectiveScale, MidpointRounding.AwayFromZero);
                        return m.ToString("F" + from.EffectiveScale, CultureInfo.InvariantCulture);
                    }
                    if (from.Kind == TypeKind.Float || from.Kind == TypeKind.Real) {
                        // Float text here is plain, with up to five decimals; for example,
                        // 123456789.0 gives 123456789. SQL Server's default float-to-text
                        // conversion keeps at most six significant digits and switches to exponent
                        // form, giving 1.23457e+008.
                        return d.ToString("0.#####", CultureInfo.InvariantCulture);
                    }
                    return ((decimal)d).ToString(CultureInfo.InvariantCulture);
                case byte[] b: return Latin1.GetString(b);
                default: return System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public static string FormatDate(DateTime d, int style) {
            switch (style) {
                case 1: return d.ToString("MM/dd/yy", CultureInfo.InvariantCulture);
                case 101: return d.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                case 3: return d.ToString("dd/MM/yy", CultureInfo.InvariantCulture);
                case 103: return d.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                case 4: return d.ToString("dd.MM.yy", CultureInfo.InvariantCulture);
                case 104: return d.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
                case 5: return d.ToString("dd-MM-yy", CultureInfo.InvariantCulture);
                case 105: return d.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
                case 12: return d.ToString("yyMMdd", CultureInfo.InvariantCulture);
                case 112: return d.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                case 8:
                case 108: return d.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
                case 20:
                case 120: return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case 21:
                case 121: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                case 23: return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case 126: return d.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
                // An unknown style falls back to the style 0 form here. SQL Server raises an error
                // for a style it does not define.
                default:
                    int h12 = d.Hour % 12 == 0 ? 12 : d.Hour % 12;
                    return d.ToString("MMM", CultureInfo.InvariantCulture) + " " + d.Day.ToString().PadLeft(2) + " " + d.Year + " "
                        + h12.ToString().PadLeft(2) + ":" + d.Minute.ToString("00") + (d.Hour < 12 ? "AM" : "PM");
            }
        }

        /// <summary>The client value sent for a stored value in a column of type t.</summary>
        public object ToClient(object value) {
            if (value == null || value is DBNull) return DBNull.Value;
            switch (Kind) {
                case TypeKind.Bit: return ToDecimal(ToStorage(value)) != 0;
                case TypeKind.TinyInt: return (byte)ToDecimal(ToStorage(value));
                case TypeKind.SmallInt: return (short)ToDecimal(ToStorage(value));
                case TypeKind.Int: return (int)ToDecimal(ToStorage(value));
                case TypeKind.BigInt: return (long)ToDecimal(ToStorage(value));
                case TypeKind.Decimal:
                case TypeKind.Money: return decimal.Round(ToDecimal(ToStorage(value)), EffectiveScale, MidpointRounding.AwayFromZero);
                case TypeKind.Float: return System.Convert.ToDouble(ToStorage(value) is string fs ? double.Parse(fs, CultureInfo.InvariantCulture) : ToStorage(value), CultureInfo.InvariantCulture);
                case TypeKind.Real: return System.Convert.ToSingle(ToStorage(value), CultureInfo.InvariantCulture);
                case TypeKind.DateTime:
                case TypeKind.Date:
                    var dt = value is DateTime d ? d : ToDateTime(ToStorage(value));
                    return Kind == TypeKind.Date ? dt.Date : dt;
                case TypeKind.UniqueIdentifier: return value is Guid g ? g : value is byte[] gb ? new Guid(gb) : System.Guid.Parse(value.ToString());
                case TypeKind.VarBinary:
                case TypeKind.Binary:
                case TypeKind.Image: return value is byte[] b ? b : Convert(value, this) as byte[];
                default: return value is string s ? s : ToText(ToStorage(value), Unknown);
            }
        }
    }
}
