// Stand-in for the DevExpress WinForms suite (not the real library): computes a criteria expression for
// an object. [Name] is read through the given property descriptors (a property's name, else its
// display name), a path [A.B] through the properties of A's value; a DataRow or DataRowView is read
// by column name. Null spreads through arithmetic and functions; a comparison with null is false,
// except that null equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering.Helpers
{
    public class ExpressionEvaluator
    {
        private readonly PropertyDescriptorCollection _properties;
        private readonly CriteriaOperator _criteria;
        private readonly bool _caseSensitive;
        private readonly StringComparison _comparison;

        public ExpressionEvaluator(PropertyDescriptorCollection properties, CriteriaOperator criteria)
            : this(properties, criteria, true) { }

        public ExpressionEvaluator(PropertyDescriptorCollection properties, CriteriaOperator criteria, bool caseSensitive)
        {
            _properties = properties;
            _criteria = criteria;
            _caseSensitive = caseSensitive;
            _comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
        }

        public ExpressionEvaluator(PropertyDescriptorCollection properties, string criteria, bool caseSensitive = true)
            : this(properties, CriteriaOperator.Parse(criteria), caseSensitive) { }

        public CriteriaOperator Criteria => _criteria;

        /// <summary>The value of the expression for the object; null for an empty expression.</summary>
        public object Evaluate(object theObject) => Eval(_criteria, theObject);

        /// <summary>Whether the object meets the criteria; an empty criteria fits every object.</summary>
        public bool Fit(object theObject)
        {
            if (ReferenceEquals(_criteria, null)) return true;
            return ToBoolean(Evaluate(theObject));
        }

        public object[] Filter(IEnumerable objects) => objects.Cast<object>().Where(Fit).ToArray();

        private object Eval(CriteriaOperator op, object obj)
        {
            switch (op)
            {
                case null: return null;
                case OperandProperty p: return GetPropertyValue(obj, p.PropertyName);
                case OperandValue v: return v.Value;
                case GroupOperator g:
                    if (g.OperatorType == GroupOperatorType.And)
                    {
                        foreach (var o in g.Operands)
                            if (!ToBoolean(Eval(o, obj))) return false;
                        return true;
                    }
                    foreach (var o in g.Operands)
                        if (ToBoolean(Eval(o, obj))) return true;
                    return false;
                case UnaryOperator u: return EvalUnary(u, obj);
                case BinaryOperator b: return EvalBinary(b.OperatorType, Eval(b.LeftOperand, obj), Eval(b.RightOperand, obj));
                case InOperator i:
                    {
                        var left = Eval(i.LeftOperand, obj);
                        return i.Operands.Any(o => AreEqual(left, Eval(o, obj)));
                    }
                case BetweenOperator bt:
                    {
                        var test = Eval(bt.TestExpression, obj);
                        var begin = Eval(bt.BeginExpression, obj);
                        var end = Eval(bt.EndExpression, obj);
                        if (test == null || begin == null || end == null) return false;
                        return Compare(test, begin) >= 0 && Compare(test, end) <= 0;
                    }
                case FunctionOperator f: return EvalFunction(f, obj);
                // Any other kind of criteria node, such as an aggregate over a collection
                // property, throws here, while the library's evaluator also computes aggregates.
                default: throw new NotSupportedException("The stand-in does not evaluate " + op.GetType().Name);
            }
        }

        private object EvalUnary(UnaryOperator u, object obj)
        {
            var value = Eval(u.Operand, obj);
            switch (u.OperatorType)
            {
                case UnaryOperatorType.Not: return !ToBoolean(value);
                case UnaryOperatorType.IsNull: return value == null;
                case UnaryOperatorType.Plus: return value;
                case UnaryOperatorType.Minus:
                    if (value == null) return null;
                    if (value is TimeSpan ts) return -ts;
                    return Arithmetic(BinaryOperatorType.Minus, 0, value);
                default:
                    if (value == null) return null;
                    if (value is bool bl) return !bl;
                    if (value is int iv) return ~iv;
                    return ~Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
        }

        // ---- values of properties ----

        private object GetPropertyValue(object obj, string path)
        {
            if (string.IsNullOrEmpty(path)) return obj;
            if (path == "This" || path == "this") return obj;
            var parts = path.Split('.');
            object current = obj;
            for (int i = 0; i < parts.Length; i++)
            {
                if (current == null) return null;
                current = ReadMember(current, parts[i], i == 0 ? _properties : null, path);
            }
            return current == DBNull.Value ? null : current;
        }

        private object ReadMember(object obj, string name, PropertyDescriptorCollection descriptors, string path)
        {
            if (obj is DataRowView view) obj = view.Row;
            if (obj is DataRow row)
            {
                var column = row.Table.Columns[name];
                if (column == null) throw new InvalidPropertyPathException("Column '" + name + "' of '" + path + "' not found");
                return row.RowState == DataRowState.Deleted ? row[column, DataRowVersion.Original] : row[column];
            }
            if (obj is IDictionary<string, object> dictionary)
                return dictionary.TryGetValue(name, out var value) ? value : throw new InvalidPropertyPathException("Key '" + name + "' of '" + path + "' not found");
            var descriptor = FindDescriptor(descriptors ?? TypeDescriptor.GetProperties(obj), name)
                ?? (descriptors != null ? FindDescriptor(TypeDescriptor.GetProperties(obj), name) : null);
            if (descriptor == null) throw new InvalidPropertyPathException("Property '" + name + "' of '" + path + "' not found");
            return descriptor.GetValue(obj);
        }

        private static PropertyDescriptor FindDescriptor(PropertyDescriptorCollection descriptors, string name)
        {
            if (descriptors == null) return null;
            var found = descriptors.Find(name, false) ?? descriptors.Find(name, true);
            if (found != null) return found;
            foreach (PropertyDescriptor d in descriptors)
                if (string.Equals(d.DisplayName, name, StringComparison.OrdinalIgnoreCase)) return d;
            return null;
        }

        // ---- operators ----

        private object EvalBinary(BinaryOperatorType type, object left, object right)
        {
            switch (type)
            {
                case BinaryOperatorType.Equal: return AreEqual(left, right);
                case BinaryOperatorType.NotEqual: return !AreEqual(left, right);
                case BinaryOperatorType.Greater: return left != null && right != null && Compare(left, right) > 0;
                case BinaryOperatorType.GreaterOrEqual: return left != null && right != null && Compare(left, right) >= 0;
                case BinaryOperatorType.Less: return left != null && right != null && Compare(left, right) < 0;
                case BinaryOperatorType.LessOrEqual: return left != null && right != null && Compare(left, right) <= 0;
                case BinaryOperatorType.Like: return left != null && right != null && IsLike(ToText(left), ToText(right));
                default:
                    if (left == null || right == null) return null;
                    return Arithmetic(type, left, right);
            }
        }

        private bool AreEqual(object left, object right)
        {
            if (left == null || right == null) return left == null && right == null;
            return Compare(left, right) == 0;
        }

        /// <summary>Compares two values: numbers by value, texts as text (with or without case), dates, and others through IComparable.</summary>
        private int Compare(object left, object right)
        {
            if (left is string ls && right is string rs) return string.Compare(ls, rs, _comparison);
            if (left is char lc) left = lc.ToString();
            if (right is char rc) right = rc.ToString();
            if (left is string && right is string) return string.Compare((string)left, (string)right, _comparison);
            if (IsNumeric(left) && IsNumeric(right)) return CompareNumbers(left, right);
            if (left is string && IsNumeric(right) && TryNumber((string)left, out var ln)) return CompareNumbers(ln, right);
            if (right is string && IsNumeric(left) && TryNumber((string)right, out var rn)) return CompareNumbers(left, rn);
            if (left is DateTime && right is string rds && DateTime.TryParse(rds, CultureInfo.InvariantCulture, DateTimeStyles.None, out var rd)) right = rd;
            if (right is DateTime && left is string lds && DateTime.TryParse(lds, CultureInfo.InvariantCulture, DateTimeStyles.None, out var ld)) left = ld;
            if (left is bool lb && right is string rbs && bool.TryParse(rbs, out var rb)) right = rb;
            if (right is bool && left is string lbs && bool.TryParse(lbs, out var lb2)) left = lb2;
            if (left is string || right is string) return string.Compare(ToText(left), ToText(right), _comparison);
            if (left.GetType() == right.GetType() && left is IComparable c) return c.CompareTo(right);
            if (left is Guid || right is Guid) return string.Compare(left.ToString(), right.ToString(), StringComparison.OrdinalIgnoreCase);
            if (left is IComparable lc2)
            {
                try { return lc2.CompareTo(Convert.ChangeType(right, left.GetType(), CultureInfo.InvariantCulture)); }
                catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is ArgumentException) { }
            }
            return string.Compare(ToText(left), ToText(right), _comparison);
        }

        private static bool IsNumeric(object v)
            => v is int || v is long || v is decimal || v is double || v is float || v is short || v is byte
               || v is uint || v is ulong || v is ushort || v is sbyte || v is Enum;

        private static bool TryNumber(string text, out object number)
        {
            if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) { number = d; return true; }
            number = null;
            return false;
        }

        private static int CompareNumbers(object left, object right)
        {
            if (left is double || left is float || right is double || right is float)
            {
                double l = Convert.ToDouble(left, CultureInfo.InvariantCulture), r = Convert.ToDouble(right, CultureInfo.InvariantCulture);
                return l.CompareTo(r);
            }
            return ToDecimal(left).CompareTo(ToDecimal(right));
        }

        private static decimal ToDecimal(object v) => v is Enum ? Convert.ToInt64(v) : Convert.ToDecimal(v, CultureInfo.InvariantCulture);

        private enum NumberKind { Int, Long, Decimal, Double }

        private static NumberKind KindOf(object v)
        {
            switch (v)
            {
                case decimal _: return NumberKind.Decimal;
                case double _:
                case float _: return NumberKind.Double;
                case long _:
                case ulong _:
                case uint _: return NumberKind.Long;
                default: return NumberKind.Int;
            }
        }

        private object Arithmetic(BinaryOperatorType type, object left, object right)
        {
            if (type == BinaryOperatorType.Plus && (left is string || right is string || left is char || right is char))
                return ToText(left) + ToText(right);
            if (left is DateTime ld)
            {
                if (right is TimeSpan rts) return type == BinaryOperatorType.Minus ? ld - rts : type == BinaryOperatorType.Plus ? ld + rts : throw BadOperands(type, left, right);
                if (right is DateTime rd && type == BinaryOperatorType.Minus) return ld - rd;
                if (IsNumeric(right) && (type == BinaryOperatorType.Plus || type == BinaryOperatorType.Minus))
                    return ld.AddDays((type == BinaryOperatorType.Minus ? -1 : 1) * Convert.ToDouble(right, CultureInfo.InvariantCulture));
                throw BadOperands(type, left, right);
            }
            if (left is TimeSpan lt && right is TimeSpan rt)
                return type == BinaryOperatorType.Plus ? lt + rt : type == BinaryOperatorType.Minus ? lt - rt : throw BadOperands(type, left, right);
            if (left is bool lb && right is bool rb)
            {
                switch (type)
                {
                    case BinaryOperatorType.BitwiseAnd: return lb & rb;
                    case BinaryOperatorType.BitwiseOr: return lb | rb;
                    case BinaryOperatorType.BitwiseXor: return lb ^ rb;
                }
            }
            if (left is string ls && !TryNumber(ls, out left)) throw BadOperands(type, ls, right);
            if (right is string rs && !TryNumber(rs, out right)) throw BadOperands(type, left, rs);
            if (!IsNumeric(left) || !IsNumeric(right)) throw BadOperands(type, left, right);
            var kind = (NumberKind)Math.Max((int)KindOf(left), (int)KindOf(right));
            if (left is Enum) left = Convert.ToInt64(left);
            if (right is Enum) right = Convert.ToInt64(right);
            if (KindOf(left) == NumberKind.Decimal || KindOf(right) == NumberKind.Decimal) kind = NumberKind.Decimal;
            var inv = CultureInfo.InvariantCulture;
            switch (kind)
            {
                case NumberKind.Decimal:
                    {
                        decimal l = Convert.ToDecimal(left, inv), r = Convert.ToDecimal(right, inv);
                        switch (type)
                        {
                            case BinaryOperatorType.Plus: return l + r;
                            case BinaryOperatorType.Minus: return l - r;
                            case BinaryOperatorType.Multiply: return l * r;
                            case BinaryOperatorType.Divide: return l / r;
                            case BinaryOperatorType.Modulo: return l % r;
                        }
                        break;
                    }
                case NumberKind.Double:
                    {
                        double l = Convert.ToDouble(left, inv), r = Convert.ToDouble(right, inv);
                        switch (type)
                        {
                            case BinaryOperatorType.Plus: return l + r;
                            case BinaryOperatorType.Minus: return l - r;
                            case BinaryOperatorType.Multiply: return l * r;
                            case BinaryOperatorType.Divide: return l / r;
                            case BinaryOperatorType.Modulo: return l % r;
                        }
                        break;
                    }
                default:
                    {
                        long l = Convert.ToInt64(left, inv), r = Convert.ToInt64(right, inv);
                        long result;
                        switch (type)
                        {
                            case BinaryOperatorType.Plus: result = l + r; break;
                            case BinaryOperatorType.Minus: result = l - r; break;
                            case BinaryOperatorType.Multiply: result = l * r; break;
                            case BinaryOperatorType.Divide: result = l / r; break;
                            case BinaryOperatorType.Modulo: result = l % r; break;
                            case BinaryOperatorType.BitwiseAnd: result = l & r; break;
                            case BinaryOperatorType.BitwiseOr: result = l | r; break;
                            default: result = l ^ r; break;
                        }
                        if (kind == NumberKind.Int && result >= int.MinValue && result <= int.MaxValue) return (int)result;
                        return result;
                    }
            }
            throw BadOperands(type, left, right);
        }

        private static Exception BadOperands(BinaryOperatorType type, object left, object right)
            => new InvalidOperationException("Operator '" + BinaryOperator.Symbol(type) + "' cannot be applied to " + left?.GetType().Name + " and " + right?.GetType().Name);

        /// <summary>SQL-style Like: % any run of characters, _ one character, [abc] and [^abc] one of (not of) a set.</summary>
        private bool IsLike(string text, string pattern)
        {
            var sb = new StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (c == '%') sb.Append(".*");
                else if (c == '_') sb.Append('.');
                else if (c == '[')
                {
                    int end = pattern.IndexOf(']', i + 1);
                    if (end < 0) { sb.Append(Regex.Escape("[")); continue; }
                    var set = pattern.Substring(i + 1, end - i - 1);
                    bool negate = set.StartsWith("^") || set.StartsWith("!");
                    if (negate) set = set.Substring(1);
                    sb.Append('[').Append(negate ? "^" : "").Append(set.Replace("\\", "\\\\").Replace("]", "\\]")).Append(']');
                    i = end;
                }
                else sb.Append(Regex.Escape(c.ToString()));
            }
            sb.Append('$');
            var options = RegexOptions.Singleline | RegexOptions.CultureInvariant | (_caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
            return Regex.IsMatch(text, sb.ToString(), options);
        }

        internal static string ToText(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return s;
                case IFormattable f when !(value is Enum): return f.ToString(null, CultureInfo.CurrentCulture);
                default: return value.ToString();
            }
        }

        internal static bool ToBoolean(object value)
        {
            switch (value)
            {
                case null: return false;
                case bool b: return b;
                case string s: return bool.TryParse(s, out var parsed) ? parsed : s.Length > 0 && s != "0";
                default:
                    try { return Convert.ToBoolean(value, CultureInfo.InvariantCulture); }
                    catch (InvalidCastException) { return true; }
            }
        }

        // ---- functions ----

        private object EvalFunction(FunctionOperator f, object obj)
        {
            if (f.OperatorType == FunctionOperatorType.Iif) return EvalIif(f.Operands, obj);
            if (f.OperatorType == FunctionOperatorType.Custom || f.OperatorType == FunctionOperatorType.CustomNonDeterministic)
            {
                var name = ToText(Eval(f.Operands.FirstOrDefault(), obj));
                var custom = CriteriaOperator.GetCustomFunction(name)
                    ?? throw new InvalidOperationException("Function '" + name + "' is not known; register it with CriteriaOperator.RegisterCustomFunction");
                var operands = f.Operands.Skip(1).Select(o => Eval(o, obj)).ToArray();
                if (custom is ICustomFunctionOperatorBrowsable browsable && !browsable.IsValidOperandCount(operands.Length))
                    throw new ArgumentException("Function '" + name + "' does not take " + operands.Length + " arguments");
                return custom.Evaluate(operands);
            }
            var args = f.Operands.Select(o => Eval(o, obj)).ToArray();
            return BuiltInFunctions.Call(f.OperatorType, args, _comparison);
        }

        /// <summary>Iif(cond1, value1, cond2, value2, ..., otherwise).</summary>
        private object EvalIif(List<CriteriaOperator> operands, object obj)
        {
            if (operands.Count < 3 || operands.Count % 2 == 0) throw new ArgumentException("Iif needs an odd number of arguments, at least 3");
            for (int i = 0; i + 1 < operands.Count; i += 2)
                if (ToBoolean(Eval(operands[i], obj))) return Eval(operands[i + 1], obj);
            return Eval(operands[operands.Count - 1], obj);
        }
    }
}
