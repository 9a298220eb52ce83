// Stand-in for the DevExpress WinForms suite (not the real library): the criteria language's
// expression tree. CriteriaOperator.Parse reads a criteria text into it, ToString writes it back,
// and ExpressionEvaluator (DevExpress.Data.Filtering.Helpers) computes it for an object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Data.Filtering
{
    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message, int position) : base(message + " (at position " + position + ")")
        {
            Position = position;
        }

        public int Position { get; }
    }

    public class InvalidPropertyPathException : Exception
    {
        public InvalidPropertyPathException(string message) : base(message) { }
    }

    public abstract class CriteriaOperator
    {
        private static readonly Dictionary<string, ICustomFunctionOperator> _customFunctions =
            new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The expression tree of a criteria text; null for an empty text.</summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
            => string.IsNullOrWhiteSpace(criteria) ? null : new CriteriaParser(criteria, parameters).ParseAll();

        public static bool TryParse(string criteria, out CriteriaOperator result)
        {
            try
            {
                result = Parse(criteria);
                return true;
            }
            catch (CriteriaParserException)
            {
                result = null;
                return false;
            }
        }

        public static string ToString(CriteriaOperator criteria) => criteria?.ToString() ?? string.Empty;

        /// <summary>Makes the function callable by its name in every criteria text; a later one of the same name replaces it.</summary>
        public static void RegisterCustomFunction(ICustomFunctionOperator customFunction)
        {
            if (customFunction == null) throw new ArgumentNullException(nameof(customFunction));
            lock (_customFunctions) _customFunctions[customFunction.Name] = customFunction;
        }

        public static void RegisterCustomFunctions(IEnumerable<ICustomFunctionOperator> customFunctions)
        {
            foreach (var f in customFunctions) RegisterCustomFunction(f);
        }

        public static bool UnregisterCustomFunction(string functionName)
        {
            lock (_customFunctions) return _customFunctions.Remove(functionName);
        }

        public static bool UnregisterCustomFunction(ICustomFunctionOperator customFunction)
        {
            lock (_customFunctions)
                return _customFunctions.TryGetValue(customFunction.Name, out var f) && f == customFunction && _customFunctions.Remove(customFunction.Name);
        }

        public static ICustomFunctionOperator GetCustomFunction(string functionName)
        {
            lock (_customFunctions) return _customFunctions.TryGetValue(functionName ?? string.Empty, out var f) ? f : null;
        }

        public static ICustomFunctionOperator[] GetCustomFunctions()
        {
            lock (_customFunctions) return _customFunctions.Values.ToArray();
        }

        public static CriteriaOperator And(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.And, operands);

        public static CriteriaOperator Or(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.Or, operands);

        public override bool Equals(object obj) => obj is CriteriaOperator other && other.GetType() == GetType() && other.ToString() == ToString();

        public override int GetHashCode() => ToString().GetHashCode();

        /// <summary>The operand as it stands inside a larger text: bracketed unless it is a single term.</summary>
        internal static string Nested(CriteriaOperator operand)
        {
            if (operand == null) return "null";
            var text = operand.ToString();
            return operand is OperandValue || operand is OperandProperty || operand is FunctionOperator || operand is OperandParameter
                ? text : "(" + text + ")";
        }
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }

        public OperandProperty(string propertyName) { PropertyName = propertyName; }

        public string PropertyName { get; set; }

        public override string ToString() => "[" + (PropertyName ?? string.Empty).Replace("]", "\\]") + "]";
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }

        public OperandValue(object value) { Value = value; }

        public object Value { get; set; }

        public override string ToString() => FormatValue(Value);

        internal static string FormatValue(object value)
        {
            switch (value)
            {
                case null: return "null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case char c: return "'" + (c == '\'' ? "''" : c.ToString()) + "'c";
                case bool b: return b ? "True" : "False";
                case DateTime d:
                    return "#" + d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : d.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "#";
                case TimeSpan t: return "#" + t.ToString("c", CultureInfo.InvariantCulture) + "#";
                case Guid g: return "{" + g + "}";
                case decimal m: return m.ToString(CultureInfo.InvariantCulture) + "m";
                case float f: return f.ToString("R", CultureInfo.InvariantCulture) + "f";
                case double dbl:
                    var text = dbl.ToString("R", CultureInfo.InvariantCulture);
                    return text.IndexOfAny(new[] { '.', 'E', 'e' }) >= 0 ? text : text + ".0";
                case long l: return l.ToString(CultureInfo.InvariantCulture) + "L";
                case Enum e: return Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture);
                case IFormattable n: return n.ToString(null, CultureInfo.InvariantCulture);
                default: return "'" + value.ToString().Replace("'", "''") + "'";
            }
        }
    }

    /// <summary>A ? placeholder of the text, filled from Parse's parameters.</summary>
    public class OperandParameter : OperandValue
    {
        public OperandParameter(object value) : base(value) { }
    }

    public class ConstantValue : OperandValue
    {
        public ConstantValue(object value) : base(value) { }
    }

    public enum BinaryOperatorType
    {
        Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like,
        BitwiseAnd, BitwiseOr, BitwiseXor, Divide, Modulo, Multiply, Plus, Minus
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator() { }

        public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type)
        {
            LeftOperand = left;
            RightOperand = right;
            OperatorType = type;
        }

        public BinaryOperator(string propertyName, object value, BinaryOperatorType type = BinaryOperatorType.Equal)
            : this(new OperandProperty(propertyName), new OperandValue(value), type) { }

        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }

        internal static string Symbol(BinaryOperatorType type)
        {
            switch (type)
            {
                case BinaryOperatorType.Equal: return "=";
                case BinaryOperatorType.NotEqual: return "<>";
                case BinaryOperatorType.Greater: return ">";
                case BinaryOperatorType.Less: return "<";
                case BinaryOperatorType.LessOrEqual: return "<=";
                case BinaryOperatorType.GreaterOrEqual: return ">=";
                case BinaryOperatorType.Like: return "Like";
                case BinaryOperatorType.BitwiseAnd: return "&";
                case BinaryOperatorType.BitwiseOr: return "|";
                case BinaryOperatorType.BitwiseXor: return "^";
                case BinaryOperatorType.Divide: return "/";
                case BinaryOperatorType.Modulo: return "%";
                case BinaryOperatorType.Multiply: return "*";
                case BinaryOperatorType.Plus: return "+";
                default: return "-";
            }
        }

        public override string ToString() => Nested(LeftOperand) + " " + Symbol(OperatorType) + " " + Nested(RightOperand);
    }

    public enum UnaryOperatorType { Not, Minus, Plus, BitwiseNot, IsNull }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator() { }

        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand)
        {
            OperatorType = type;
            Operand = operand;
        }

        public UnaryOperator(UnaryOperatorType type, string propertyName) : this(type, new OperandProperty(propertyName)) { }

        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }

        public override string ToString()
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: return "Not " + Nested(Operand);
                case UnaryOperatorType.Minus: return "-" + Nested(Operand);
                case UnaryOperatorType.Plus: return "+" + Nested(Operand);
                case UnaryOperatorType.BitwiseNot: return "~" + Nested(Operand);
                default: return Nested(Operand) + " Is Null";
            }
        }
    }

    public enum GroupOperatorType { And, Or }

    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator() { }

        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            OperatorType = type;
            Operands.AddRange(operands);
        }

        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands) : this(type, operands.ToArray()) { }

        public GroupOperatorType OperatorType { get; set; }
        public List<CriteriaOperator> Operands { get; } = new List<CriteriaOperator>();

        internal static CriteriaOperator Combine(GroupOperatorType type, CriteriaOperator[] operands)
        {
            var list = operands.Where(o => !ReferenceEquals(o, null)).ToList();
            if (list.Count == 0) return null;
            return list.Count == 1 ? list[0] : new GroupOperator(type, list);
        }

        public override string ToString()
            => string.Join(OperatorType == GroupOperatorType.And ? " And " : " Or ", Operands.Select(Nested));
    }

    public class InOperator : CriteriaOperator
    {
        public InOperator() { }

        public InOperator(CriteriaOperator leftOperand, IEnumerable<CriteriaOperator> operands)
        {
            LeftOperand = leftOperand;
            Operands.AddRange(operands);
        }

        public InOperator(string propertyName, IEnumerable<object> values)
            : this(new OperandProperty(propertyName), values.Select(v => (CriteriaOperator)new OperandValue(v))) { }

        public CriteriaOperator LeftOperand { get; set; }
        public List<CriteriaOperator> Operands { get; } = new List<CriteriaOperator>();

        public override string ToString() => Nested(LeftOperand) + " In (" + string.Join(", ", Operands.Select(o => o?.ToString() ?? "null")) + ")";
    }

    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator() { }

        public BetweenOperator(CriteriaOperator testExpression, CriteriaOperator beginExpression, CriteriaOperator endExpression)
        {
            TestExpression = testExpression;
            BeginExpression = beginExpression;
            EndExpression = endExpression;
        }

        public CriteriaOperator TestExpression { get; set; }
        public CriteriaOperator BeginExpression { get; set; }
        public CriteriaOperator EndExpression { get; set; }

        public override string ToString() => Nested(TestExpression) + " Between(" + BeginExpression + ", " + EndExpression + ")";
    }

    /// <summary>
    /// This enum lacks some members of the DevExpress one, such as the IsOutlookInterval functions
    /// (IsOutlookIntervalBeyondThisYear and the like), so ParseFunction cannot match those names to
    /// a built-in type and turns such calls into Custom function calls whose first operand is the
    /// name.
    /// </summary>
    public enum FunctionOperatorType
    {
        None, Custom, CustomNonDeterministic, Iif, IsNull, IsNullOrEmpty, Trim, Len, Substring, Upper, Lower, Concat, Ascii, Char,
        ToStr, Replace, Reverse, Insert, CharIndex, Remove, Abs, Sqr, Cos, Sin, Atn, Exp, Log, Rnd, Tan, Power, Sign, Round,
        Ceiling, Floor, Max, Min, Acos, Asin, Atn2, BigMul, Cosh, Log10, Sinh, Tanh, PadLeft, PadRight, StartsWith, EndsWith,
        Contains, ToInt, ToLong, ToFloat, ToDouble, ToDecimal, LocalDateTimeThisYear, LocalDateTimeThisMonth, LocalDateTimeLastWeek,
        LocalDateTimeThisWeek, LocalDateTimeYesterday, LocalDateTimeToday, LocalDateTimeNow, LocalDateTimeTomorrow,
        LocalDateTimeDayAfterTomorrow, LocalDateTimeNextWeek, LocalDateTimeTwoWeeksAway, LocalDateTimeNextMonth,
        LocalDateTimeNextYear, LocalDateTimeLastMonth, LocalDateTimeLastYear, LocalDateTimeYearBeforeToday,
        IsThisMonth, IsThisYear, IsThisWeek, IsToday, IsYesterday, IsTomorrow, IsLastMonth, IsLastYear, IsNextMonth, IsNextYear,
        DateDiffTick, DateDiffSecond, DateDiffMilliSecond, DateDiffMinute, DateDiffHour, DateDiffDay, DateDiffMonth, DateDiffYear,
        GetDate, GetMilliSecond, GetSecond, GetMinute, GetHour, GetDay, GetMonth, GetYear, GetDayOfWeek, GetDayOfYear, GetTimeOfDay,
        Now, UtcNow, Today, AddTimeSpan, AddTicks, AddMilliSeconds, AddSeconds, AddMinutes, AddHours, AddDays, AddMonths, AddYears,
        DateTimeFromParts
    }

    /// <summary>A call of a built-in function, or of a custom function (Custom, with its name as the first operand).</summary>
    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator() { }

        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands)
        {
            OperatorType = type;
            Operands.AddRange(operands);
        }

        public FunctionOperator(FunctionOperatorType type, IEnumerable<CriteriaOperator> operands) : this(type, operands.ToArray()) { }

        public FunctionOperator(string customFunctionName, params CriteriaOperator[] operands)
            : this(FunctionOperatorType.Custom, new[] { (CriteriaOperator)new OperandValue(customFunctionName) }.Concat(operands)) { }

        public FunctionOperatorType OperatorType { get; set; }
        public List<CriteriaOperator> Operands { get; } = new List<CriteriaOperator>();

        public override string ToString()
        {
            var sb = new StringBuilder();
            var args = Operands.AsEnumerable();
            if (OperatorType == FunctionOperatorType.Custom || OperatorType == FunctionOperatorType.CustomNonDeterministic)
            {
                sb.Append((Operands.FirstOrDefault() as OperandValue)?.Value);
                args = args.Skip(1);
            }
            else
            {
                sb.Append(OperatorType);
            }
            sb.Append('(').Append(string.Join(", ", args.Select(o => o?.ToString() ?? "null"))).Append(')');
            return sb.ToString();
        }
    }
}
