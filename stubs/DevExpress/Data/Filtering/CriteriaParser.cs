// Stand-in for the DevExpress WinForms suite (not the real library): reader of the criteria language.
// Precedence from low to high: Or (||), And (&&), Not (!), comparisons (=, ==, <>, !=, <, <=, >, >=,
// Like, Is [Not] Null, [Not] In (...), [Not] Between(a, b)), bitwise | ^ &, + -, * / %, unary - + ~.
// Terms: [Property.Path] or a plain name, 'text' (or "text"), numbers (suffix m, f, L), #date#,
// True, False, Null, {guid}, ? parameters, (...), and function calls Name(args).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DevExpress.Data.Filtering
{
    internal sealed class CriteriaParser
    {
        private enum Kind { End, Number, String, Date, Guid, Property, Name, Symbol, Parameter }

        private struct Token
        {
            public Kind Kind;
            public string Text;
            public object Value;
            public int Position;
        }

        private readonly string _text;
        private readonly object[] _parameters;
        private readonly List<Token> _tokens = new List<Token>();
        private int _index;
        private int _parameterIndex;

        public CriteriaParser(string text, object[] parameters)
        {
            _text = text;
            _parameters = parameters ?? new object[0];
            Tokenize();
        }

        public CriteriaOperator ParseAll()
        {
            var result = ParseOr();
            if (Current.Kind != Kind.End) throw Error("Unexpected '" + Current.Text + "'");
            return result;
        }

        private Token Current => _tokens[_index];

        private CriteriaParserException Error(string message) => new CriteriaParserException(message, Current.Position);

        private bool IsSymbol(string symbol) => Current.Kind == Kind.Symbol && Current.Text == symbol;

        private bool IsWord(string word) => Current.Kind == Kind.Name && string.Equals(Current.Text, word, StringComparison.OrdinalIgnoreCase);

        private bool IsWordAt(int offset, string word)
        {
            var t = _tokens[Math.Min(_index + offset, _tokens.Count - 1)];
            return t.Kind == Kind.Name && string.Equals(t.Text, word, StringComparison.OrdinalIgnoreCase);
        }

        private bool Accept(string symbolOrWord)
        {
            if (IsSymbol(symbolOrWord) || IsWord(symbolOrWord))
            {
                _index++;
                return true;
            }
            return false;
        }

        private void Expect(string symbolOrWord)
        {
            if (!Accept(symbolOrWord)) throw Error("'" + symbolOrWord + "' expected");
        }

        private CriteriaOperator ParseOr()
        {
            var left = ParseAnd();
            List<CriteriaOperator> operands = null;
            while (Accept("Or") || Accept("||"))
                (operands ?? (operands = new List<CriteriaOperator> { left })).Add(ParseAnd());
            return operands == null ? left : new GroupOperator(GroupOperatorType.Or, operands);
        }

        private CriteriaOperator ParseAnd()
        {
            var left = ParseNot();
            List<CriteriaOperator> operands = null;
            while (Accept("And") || Accept("&&"))
                (operands ?? (operands = new List<CriteriaOperator> { left })).Add(ParseNot());
            return operands == null ? left : new GroupOperator(GroupOperatorType.And, operands);
        }

        private CriteriaOperator ParseNot()
        {
            if (Accept("Not") || Accept("!"))
                return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            return ParseComparison();
        }

        private CriteriaOperator ParseComparison()
        {
            var left = ParseBitwise();
            while (true)
            {
                if (Accept("=") || Accept("==")) left = new BinaryOperator(left, ParseBitwise(), BinaryOperatorType.Equal);
                else if (Accept("<>") || Accept("!=")) left = new BinaryOperator(left, ParseBitwise(), BinaryOperatorType.NotEqual);
                else if (Accept("<")) left = new BinaryOperator(left, ParseBitwise(), BinaryOperatorType.Less);
                else if (Accept("<=")) left = new BinaryOperator(left, ParseBitwise(), BinaryOperatorType.LessOrEqual);
                else if (Accept(">")) left = new BinaryOperator(left, ParseBitwise(), BinaryOperatorType.Greater);
                else if (Accept(">=")) left = new BinaryOperator(left, ParseBitwise(), BinaryOperatorType.GreaterOrEqual);
                else if (Accept("Like")) left = new BinaryOperator(left, ParseBitwise(), BinaryOperatorType.Like);
                else if (Accept("Is"))
                {
                    bool not = Accept("Not");
                    Expect("Null");
                    CriteriaOperator isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                    left = not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : isNull;
                }
                else if (IsWord("Not") && (IsWordAt(1, "In") || IsWordAt(1, "Between") || IsWordAt(1, "Like")))
                {
                    _index++;
                    left = new UnaryOperator(UnaryOperatorType.Not, ParseSuffix(left));
                }
                else if (IsWord("In") || IsWord("Between")) left = ParseSuffix(left);
                else return left;
            }
        }

        private CriteriaOperator ParseSuffix(CriteriaOperator left)
        {
            if (Accept("Like")) return new BinaryOperator(left, ParseBitwise(), BinaryOperatorType.Like);
            if (Accept("In"))
            {
                Expect("(");
                var operands = new List<CriteriaOperator>();
                if (!IsSymbol(")"))
                {
                    do operands.Add(ParseOr()); while (Accept(","));
                }
                Expect(")");
                return new InOperator(left, operands);
            }
            Expect("Between");
            Expect("(");
            var begin = ParseOr();
            Expect(",");
            var end = ParseOr();
            Expect(")");
            return new BetweenOperator(left, begin, end);
        }

        private CriteriaOperator ParseBitwise()
        {
            var left = ParseAdditive();
            while (true)
            {
                if (Accept("&")) left = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.BitwiseAnd);
                else if (Accept("|")) left = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.BitwiseOr);
                else if (Accept("^")) left = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.BitwiseXor);
                else return left;
            }
        }

        private CriteriaOperator ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (true)
            {
                if (Accept("+")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Plus);
                else if (Accept("-")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Minus);
                else return left;
            }
        }

        private CriteriaOperator ParseMultiplicative()
        {
            var left = ParseUnary();
            while (true)
            {
                if (Accept("*")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                else if (Accept("/")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                else if (Accept("%")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                else return left;
            }
        }

        private CriteriaOperator ParseUnary()
        {
            if (Accept("-"))
            {
                var operand = ParseUnary();
                if (operand is OperandValue v && !(v is OperandParameter) && v.Value != null && IsNumber(v.Value))
                    return new OperandValue(Negate(v.Value));
                return new UnaryOperator(UnaryOperatorType.Minus, operand);
            }
            if (Accept("+")) return new UnaryOperator(UnaryOperatorType.Plus, ParseUnary());
            if (Accept("~")) return new UnaryOperator(UnaryOperatorType.BitwiseNot, ParseUnary());
            return ParsePrimary();
        }

        private static bool IsNumber(object v) => v is int || v is long || v is decimal || v is double || v is float;

        private static object Negate(object v)
        {
            switch (v)
            {
                case int i: return -i;
                case long l: return -l;
                case decimal m: return -m;
                case double d: return -d;
                default: return -(float)v;
            }
        }

        private CriteriaOperator ParsePrimary()
        {
            var t = Current;
            switch (t.Kind)
            {
                case Kind.Number:
                case Kind.String:
                case Kind.Date:
                case Kind.Guid:
                    _index++;
                    return new OperandValue(t.Value);
                case Kind.Parameter:
                    _index++;
                    if (_parameterIndex >= _parameters.Length) throw new CriteriaParserException("Missing value for parameter ?", t.Position);
                    return new OperandParameter(_parameters[_parameterIndex++]);
                // DevExpress's criteria language accepts aggregate terms after a collection
                // property, such as [Orders].Count() or [Orders][Active].Sum([Price]); this stub
                // reads none of them. The '.' after the closing bracket is not a known symbol, so
                // Tokenize throws Unexpected '.', and a second bracketed term after the first
                // fails in ParseAll.
                case Kind.Property:
                    _index++;
                    return new OperandProperty(t.Text);
                case Kind.Symbol when t.Text == "(":
                    _index++;
                    var inner = ParseOr();
                    Expect(")");
                    return inner;
                case Kind.Name:
                    _index++;
                    if (IsSymbol("(")) return ParseFunction(t);
                    if (string.Equals(t.Text, "True", StringComparison.OrdinalIgnoreCase)) return new OperandValue(true);
                    if (string.Equals(t.Text, "False", StringComparison.OrdinalIgnoreCase)) return new OperandValue(false);
                    if (string.Equals(t.Text, "Null", StringComparison.OrdinalIgnoreCase)) return new OperandValue(null);
                    return new OperandProperty(t.Text);
                case Kind.End:
                    throw Error("Unexpected end of the expression");
                default:
                    throw Error("Unexpected '" + t.Text + "'");
            }
        }

        private CriteriaOperator ParseFunction(Token name)
        {
            Expect("(");
            var operands = new List<CriteriaOperator>();
            if (!IsSymbol(")"))
            {
                do operands.Add(ParseOr()); while (Accept(","));
            }
            Expect(")");
            if (Enum.TryParse(name.Text, true, out FunctionOperatorType type) && type != FunctionOperatorType.None
                && type != FunctionOperatorType.Custom && type != FunctionOperatorType.CustomNonDeterministic
                && CriteriaOperator.GetCustomFunction(name.Text) == null)
                return new FunctionOperator(type, operands);
            if (string.Equals(name.Text, "Custom", StringComparison.OrdinalIgnoreCase) || string.Equals(name.Text, "CustomNonDeterministic", StringComparison.OrdinalIgnoreCase))
                return new FunctionOperator(FunctionOperatorType.Custom, operands);
            return new FunctionOperator(name.Text, operands.ToArray());
        }

        private void Tokenize()
        {
            int i = 0;
            while (true)
            {
                while (i < _text.Length && char.IsWhiteSpace(_text[i])) i++;
                if (i >= _text.Length)
                {
                    _tokens.Add(new Token { Kind = Kind.End, Text = "", Position = i });
                    return;
                }
                int start = i;
                char c = _text[i];
                if (c == '[')
                {
                    var sb = new StringBuilder();
                    i++;
                    while (i < _text.Length && _text[i] != ']')
                    {
                        if (_text[i] == '\\' && i + 1 < _text.Length) i++;
                        sb.Append(_text[i++]);
                    }
                    if (i >= _text.Length) throw new CriteriaParserException("']' expected", start);
                    i++;
                    _tokens.Add(new Token { Kind = Kind.Property, Text = sb.ToString().Trim(), Position = start });
                }
                else if (c == '\'' || c == '"')
                {
                    var sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= _text.Length) throw new CriteriaParserException("Unterminated text", start);
                        if (_text[i] == c)
                        {
                            if (i + 1 < _text.Length && _text[i + 1] == c) { sb.Append(c); i += 2; continue; }
                            i++;
                            break;
                        }
                        sb.Append(_text[i++]);
                    }
                    object value = sb.ToString();
                    if (i < _text.Length && (_text[i] == 'c' || _text[i] == 'C') && sb.Length == 1 && (i + 1 >= _text.Length || !char.IsLetterOrDigit(_text[i + 1])))
                    {
                        value = sb[0];
                        i++;
                    }
                    _tokens.Add(new Token { Kind = Kind.String, Text = _text.Substring(start, i - start), Value = value, Position = start });
                }
                else if (c == '#')
                {
                    int end = _text.IndexOf('#', i + 1);
                    if (end < 0) throw new CriteriaParserException("'#' expected", start);
                    var body = _text.Substring(i + 1, end - i - 1).Trim();
                    i = end + 1;
                    _tokens.Add(new Token { Kind = Kind.Date, Text = body, Value = ParseDate(body, start), Position = start });
                }
                else if (c == '{')
                {
                    int end = _text.IndexOf('}', i + 1);
                    if (end < 0 || !Guid.TryParse(_text.Substring(i + 1, end - i - 1), out var guid)) throw new CriteriaParserException("Invalid guid", start);
                    i = end + 1;
                    _tokens.Add(new Token { Kind = Kind.Guid, Text = _text.Substring(start, i - start), Value = guid, Position = start });
                }
                else if (char.IsDigit(c) || c == '.' && i + 1 < _text.Length && char.IsDigit(_text[i + 1]))
                {
                    _tokens.Add(ReadNumber(ref i));
                }
                else if (char.IsLetter(c) || c == '_' || c == '^')
                {
                    while (i < _text.Length && (char.IsLetterOrDigit(_text[i]) || _text[i] == '_' || _text[i] == '.' || _text[i] == '^')) i++;
                    _tokens.Add(new Token { Kind = Kind.Name, Text = _text.Substring(start, i - start), Position = start });
                }
                else if (c == '?')
                {
                    i++;
                    _tokens.Add(new Token { Kind = Kind.Parameter, Text = "?", Position = start });
                }
                else
                {
                    string two = i + 1 < _text.Length ? _text.Substring(i, 2) : null;
                    string symbol = two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "==" || two == "&&" || two == "||"
                        ? two : c.ToString();
                    if ("=<>!&|^+-*/%(),~".IndexOf(symbol[0]) < 0) throw new CriteriaParserException("Unexpected '" + c + "'", start);
                    i += symbol.Length;
                    _tokens.Add(new Token { Kind = Kind.Symbol, Text = symbol, Position = start });
                }
            }
        }

        private Token ReadNumber(ref int i)
        {
            int start = i;
            while (i < _text.Length && char.IsDigit(_text[i])) i++;
            bool real = false;
            if (i < _text.Length && _text[i] == '.' && i + 1 < _text.Length && char.IsDigit(_text[i + 1]))
            {
                real = true;
                i++;
                while (i < _text.Length && char.IsDigit(_text[i])) i++;
            }
            if (i < _text.Length && (_text[i] == 'e' || _text[i] == 'E')
                && i + 1 < _text.Length && (char.IsDigit(_text[i + 1]) || (_text[i + 1] == '+' || _text[i + 1] == '-') && i + 2 < _text.Length && char.IsDigit(_text[i + 2])))
            {
                real = true;
                i += 2;
                while (i < _text.Length && char.IsDigit(_text[i])) i++;
            }
            var digits = _text.Substring(start, i - start);
            char suffix = i < _text.Length ? char.ToLowerInvariant(_text[i]) : '\0';
            object value;
            var inv = CultureInfo.InvariantCulture;
            switch (suffix)
            {
                case 'm': value = decimal.Parse(digits, NumberStyles.Float, inv); i++; break;
                case 'f': value = float.Parse(digits, NumberStyles.Float, inv); i++; break;
                case 'd': value = double.Parse(digits, NumberStyles.Float, inv); i++; break;
                case 'l': value = long.Parse(digits, inv); i++; break;
                default:
                    if (real) value = double.Parse(digits, NumberStyles.Float, inv);
                    else if (int.TryParse(digits, NumberStyles.None, inv, out var n)) value = n;
                    else if (long.TryParse(digits, NumberStyles.None, inv, out var l)) value = l;
                    else value = decimal.Parse(digits, NumberStyles.None, inv);
                    break;
            }
            if (i < _text.Length && char.IsLetter(_text[i])) throw new CriteriaParserException("Invalid number", start);
            return new Token { Kind = Kind.Number, Text = _text.Substring(start, i - start), Value = value, Position = start };
        }

        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss",
            "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy/MM/dd", "yyyy/MM/dd HH:mm:ss", "M/d/yyyy", "M/d/yyyy H:mm:ss"
        };

        private static object ParseDate(string body, int position)
        {
            if (DateTime.TryParseExact(body, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var date)) return date;
            if (TimeSpan.TryParse(body, CultureInfo.InvariantCulture, out var span)) return span;
            if (DateTime.TryParse(body, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date)) return date;
            throw new CriteriaParserException("Invalid date '" + body + "'", position);
        }
    }
}
