// Stands in for the criteria text parser of DevExpress.Data.Filtering (CriteriaOperator.Parse) and
// its syntax error, CriteriaParserException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DevExpress.Data.Filtering
{
    /// <summary>Criteria text that does not parse; <see cref="Position"/> is the offset of the fault.</summary>
    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message, int position)
            : base(message + " (at position " + position + ")")
        {
            Position = position;
        }

        public int Position { get; }
    }

    /// <summary>
    /// Recursive-descent parser. Precedence from low to high: OR, AND, NOT, comparison and
    /// IS [NOT] NULL, + -, * / %, sign, then operands (literals, '?', paths, functions, aggregates).
    /// </summary>
    internal sealed class CriteriaParser
    {
        private enum TokenKind
        {
            End,
            Name,
            Number,
            Text,
            Date,
            Symbol,
            Parameter
        }

        private struct Token
        {
            public TokenKind Kind;
            public string Text;
            public object Value;
            public int Position;
        }

        private static readonly string[] Symbols = { "<>", "!=", "<=", ">=", "==", "&&", "||", "=", "<", ">", "+", "-", "*", "/", "%", "(", ")", "[", "]", ",", ".", "^", "!" };

        private readonly List<Token> tokens;
        private readonly object[] parameters;
        private int index;
        private int parameterIndex;

        private CriteriaParser(string text, object[] parameters)
        {
            tokens = Tokenize(text);
            this.parameters = parameters;
        }

        public static CriteriaOperator Parse(string text, object[] parameters)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            var parser = new CriteriaParser(text, parameters);
            var result = parser.ParseOr();
            if (parser.Current.Kind != TokenKind.End)
            {
                throw parser.Error("Unexpected '" + parser.Current.Text + "'");
            }

            if (parameters != null && parameters.Length > 0 && parser.parameterIndex != parameters.Length)
            {
                throw new ArgumentException("The criteria has " + parser.parameterIndex + " '?' parameters but " + parameters.Length + " values were given.", nameof(parameters));
            }

            return result;
        }

        private Token Current => tokens[index];

        private Token Peek(int ahead)
        {
            return tokens[Math.Min(index + ahead, tokens.Count - 1)];
        }

        private CriteriaParserException Error(string message)
        {
            return new CriteriaParserException(message, Current.Position);
        }

        private bool IsSymbol(string symbol, int ahead = 0)
        {
            var token = Peek(ahead);
            return token.Kind == TokenKind.Symbol && token.Text == symbol;
        }

        private bool IsKeyword(string keyword, int ahead = 0)
        {
            var token = Peek(ahead);
            return token.Kind == TokenKind.Name && string.Equals(token.Text, keyword, StringComparison.OrdinalIgnoreCase);
        }

        private void Expect(string symbol)
        {
            if (!IsSymbol(symbol))
            {
                throw Error("Expected '" + symbol + "' but found " + Describe(Current));
            }

            index++;
        }

        private static string Describe(Token token)
        {
            return token.Kind == TokenKind.End ? "the end of the text" : "'" + token.Text + "'";
        }

        private CriteriaOperator ParseOr()
        {
            var first = ParseAnd();
            List<CriteriaOperator> operands = null;
            while (IsKeyword("or") || IsSymbol("||"))
            {
                index++;
                operands = operands ?? new List<CriteriaOperator> { first };
                operands.Add(ParseAnd());
            }

            return operands == null ? first : new GroupOperator(GroupOperatorType.Or, operands);
        }

        private CriteriaOperator ParseAnd()
        {
            var first = ParseNot();
            List<CriteriaOperator> operands = null;
            while (IsKeyword("and") || IsSymbol("&&"))
            {
                index++;
                operands = operands ?? new List<CriteriaOperator> { first };
                operands.Add(ParseNot());
            }

            return operands == null ? first : new GroupOperator(GroupOperatorType.And, operands);
        }

        private CriteriaOperator ParseNot()
        {
            if (IsKeyword("not") || IsSymbol("!"))
            {
                index++;
                return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            }

            return ParseComparison();
        }

        private CriteriaOperator ParseComparison()
        {
            var left = ParseAdditive();
            while (true)
            {
                if (IsKeyword("is"))
                {
                    index++;
                    var negated = false;
                    if (IsKeyword("not"))
                    {
                        index++;
                        negated = true;
                    }

                    if (!IsKeyword("null"))
                    {
                        throw Error("Expected 'null' after 'is'");
                    }

                    index++;
                    left = new UnaryOperator(UnaryOperatorType.IsNull, left);
                    if (negated)
                    {
                        left = new UnaryOperator(UnaryOperatorType.Not, left);
                    }

                    continue;
                }

                var type = ComparisonType();
                if (type == null)
                {
                    return left;
                }

                index++;
                left = new BinaryOperator(left, ParseAdditive(), type.Value);
            }
        }

        private BinaryOperatorType? ComparisonType()
        {
            if (Current.Kind != TokenKind.Symbol)
            {
                return null;
            }

            switch (Current.Text)
            {
                case "=":
                case "==":
                    return BinaryOperatorType.Equal;
                case "<>":
                case "!=":
                    return BinaryOperatorType.NotEqual;
                case "<":
                    return BinaryOperatorType.Less;
                case ">":
                    return BinaryOperatorType.Greater;
                case "<=":
                    return BinaryOperatorType.LessOrEqual;
                case ">=":
                    return BinaryOperatorType.GreaterOrEqual;
                default:
                    return null;
            }
        }

        private CriteriaOperator ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (IsSymbol("+") || IsSymbol("-"))
            {
                var type = Current.Text == "+" ? BinaryOperatorType.Plus : BinaryOperatorType.Minus;
                index++;
                left = new BinaryOperator(left, ParseMultiplicative(), type);
            }

            return left;
        }

        private CriteriaOperator ParseMultiplicative()
        {
            var left = ParseSign();
            while (IsSymbol("*") || IsSymbol("/") || IsSymbol("%"))
            {
                var type = Current.Text == "*" ? BinaryOperatorType.Multiply : Current.Text == "/" ? BinaryOperatorType.Divide : BinaryOperatorType.Modulo;
                index++;
                left = new BinaryOperator(left, ParseSign(), type);
            }

            return left;
        }

        private CriteriaOperator ParseSign()
        {
            if (IsSymbol("-") || IsSymbol("+"))
            {
                var minus = Current.Text == "-";
                index++;
                var operand = ParseSign();
                if (minus && operand is OperandValue value && !(operand is OperandParameter) && IsNumber(value.Value))
                {
                    return new OperandValue(Negate(value.Value));
                }

                return new UnaryOperator(minus ? UnaryOperatorType.Minus : UnaryOperatorType.Plus, operand);
            }

            return ParseOperand();
        }

        private CriteriaOperator ParseOperand()
        {
            var token = Current;
            switch (token.Kind)
            {
                case TokenKind.Number:
                case TokenKind.Text:
                case TokenKind.Date:
                    index++;
                    return new OperandValue(token.Value);
                case TokenKind.Parameter:
                    index++;
                    return NextParameter();
                case TokenKind.Symbol when token.Text == "(":
                    index++;
                    var inner = ParseOr();
                    Expect(")");
                    return inner;
                case TokenKind.Symbol when token.Text == "^" || token.Text == "<":
                    return ParsePathOperand();
                case TokenKind.Name:
                    if (IsKeyword("null"))
                    {
                        index++;
                        return new OperandValue(null);
                    }

                    if (IsKeyword("true") || IsKeyword("false"))
                    {
                        index++;
                        return new OperandValue(IsKeywordText(token, "true"));
                    }

                    if (IsSymbol("(", 1))
                    {
                        return ParseFunction();
                    }

                    return ParsePathOperand();
                default:
                    throw Error("Unexpected " + Describe(token));
            }
        }

        private static bool IsKeywordText(Token token, string keyword)
        {
            return string.Equals(token.Text, keyword, StringComparison.OrdinalIgnoreCase);
        }

        private CriteriaOperator NextParameter()
        {
            var position = parameterIndex++;
            if (parameters == null || parameters.Length == 0)
            {
                return new OperandParameter("p" + position, null);
            }

            if (position >= parameters.Length)
            {
                throw Error("More '?' parameters than the " + parameters.Length + " values given");
            }

            var value = parameters[position];
            return value as CriteriaOperator ?? new OperandParameter("p" + position, value);
        }

        private CriteriaOperator ParseFunction()
        {
            var nameToken = Current;
            index += 2;
            var arguments = new List<CriteriaOperator>();
            if (!IsSymbol(")"))
            {
                arguments.Add(ParseOr());
                while (IsSymbol(","))
                {
                    index++;
                    arguments.Add(ParseOr());
                }
            }

            Expect(")");
            var name = nameToken.Text;
            if (string.Equals(name, "Iif", StringComparison.OrdinalIgnoreCase))
            {
                if (arguments.Count < 3 || arguments.Count % 2 == 0)
                {
                    throw new CriteriaParserException("Iif takes a condition, a value and an otherwise value", nameToken.Position);
                }

                return new FunctionOperator(FunctionOperatorType.Iif, arguments.ToArray());
            }

            if (string.Equals(name, "IsNull", StringComparison.OrdinalIgnoreCase))
            {
                if (arguments.Count < 1 || arguments.Count > 2)
                {
                    throw new CriteriaParserException("IsNull takes one or two operands", nameToken.Position);
                }

                return new FunctionOperator(FunctionOperatorType.IsNull, arguments.ToArray());
            }

            if (string.Equals(name, "IsInstanceOfType", StringComparison.OrdinalIgnoreCase))
            {
                if (arguments.Count != 2)
                {
                    throw new CriteriaParserException("IsInstanceOfType takes an object and a type name", nameToken.Position);
                }

                return new FunctionOperator(FunctionOperatorType.IsInstanceOfType, arguments.ToArray());
            }

            return new FunctionOperator(name, arguments.ToArray());
        }

        /// <summary>
        /// A member path ("^." steps, "&lt;Type&gt;" upcasts, dotted names), optionally followed by
        /// a [condition] filter and an aggregate (.Exists, .Count, .Sum(x), .Min(x), .Max(x),
        /// .Avg(x), .Single(), .Single(x)) or a member path read from the single matching object.
        /// </summary>
        private CriteriaOperator ParsePathOperand()
        {
            var path = new StringBuilder();
            while (IsSymbol("^"))
            {
                index++;
                Expect(".");
                path.Append("^.");
            }

            ReadSegment(path);
            while (IsSymbol(".") && !IsAggregateAhead(1))
            {
                index++;
                path.Append('.');
                ReadSegment(path);
            }

            var property = new OperandProperty(path.ToString());
            CriteriaOperator condition = null;
            var filtered = false;
            if (IsSymbol("["))
            {
                index++;
                condition = IsSymbol("]") ? null : ParseOr();
                Expect("]");
                filtered = true;
            }

            if (IsSymbol(".") && IsAggregateAhead(1))
            {
                index++;
                return ParseAggregate(property, condition);
            }

            if (filtered)
            {
                if (IsSymbol("."))
                {
                    // Coll[cond].Path reads the path from the one object that meets the condition.
                    index++;
                    var member = new StringBuilder();
                    ReadSegment(member);
                    while (IsSymbol("."))
                    {
                        index++;
                        member.Append('.');
                        ReadSegment(member);
                    }

                    return new AggregateOperand(property, new OperandProperty(member.ToString()), Aggregate.Single, condition);
                }

                return new AggregateOperand(property, null, Aggregate.Exists, condition);
            }

            return property;
        }

        private void ReadSegment(StringBuilder path)
        {
            if (IsSymbol("<"))
            {
                index++;
                var typeName = new StringBuilder(ReadName());
                while (IsSymbol("."))
                {
                    index++;
                    typeName.Append('.').Append(ReadName());
                }

                Expect(">");
                path.Append('<').Append(typeName).Append('>');
            }

            path.Append(ReadName());
        }

        private string ReadName()
        {
            if (Current.Kind != TokenKind.Name)
            {
                throw Error("Expected a member name but found " + Describe(Current));
            }

            return tokens[index++].Text;
        }

        private bool IsAggregateAhead(int ahead)
        {
            var token = Peek(ahead);
            if (token.Kind != TokenKind.Name || !Enum.TryParse(token.Text, true, out Aggregate type) || int.TryParse(token.Text, out _))
            {
                return false;
            }

            // Exists and Count may stand without parentheses; the others are calls.
            return type == Aggregate.Exists || type == Aggregate.Count || IsSymbol("(", ahead + 1);
        }

        private CriteriaOperator ParseAggregate(OperandProperty collection, CriteriaOperator condition)
        {
            var nameToken = Current;
            Enum.TryParse(nameToken.Text, true, out Aggregate type);
            index++;
            CriteriaOperator expression = null;
            if (IsSymbol("("))
            {
                index++;
                if (!IsSymbol(")"))
                {
                    expression = ParseOr();
                }

                Expect(")");
            }

            var needsExpression = type == Aggregate.Sum || type == Aggregate.Min || type == Aggregate.Max || type == Aggregate.Avg;
            if (needsExpression && ReferenceEquals(expression, null))
            {
                throw new CriteriaParserException(type + " needs an expression", nameToken.Position);
            }

            if ((type == Aggregate.Exists || type == Aggregate.Count) && !ReferenceEquals(expression, null))
            {
                throw new CriteriaParserException(type + " takes no expression", nameToken.Position);
            }

            return new AggregateOperand(collection, expression, type, condition);
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is decimal || value is double || value is float;
        }

        private static object Negate(object value)
        {
            switch (value)
            {
                case int number: return -number;
                case long number: return -number;
                case decimal number: return -number;
                case double number: return -number;
                default: return -(float)value;
            }
        }

        private static List<Token> Tokenize(string text)
        {
            var result = new List<Token>();
            var position = 0;
            while (true)
            {
                while (position < text.Length && char.IsWhiteSpace(text[position]))
                {
                    position++;
                }

                if (position >= text.Length)
                {
                    result.Add(new Token { Kind = TokenKind.End, Text = string.Empty, Position = position });
                    return result;
                }

                var start = position;
                var c = text[position];
                if (char.IsLetter(c) || c == '_')
                {
                    while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_'))
                    {
                        position++;
                    }

                    result.Add(new Token { Kind = TokenKind.Name, Text = text.Substring(start, position - start), Position = start });
                }
                else if (char.IsDigit(c) || (c == '.' && position + 1 < text.Length && char.IsDigit(text[position + 1]) && !PreviousEndsOperand(result)))
                {
                    result.Add(ReadNumber(text, ref position));
                }
                else if (c == '\'')
                {
                    var value = new StringBuilder();
                    position++;
                    while (true)
                    {
                        if (position >= text.Length)
                        {
                            throw new CriteriaParserException("Unterminated string", start);
                        }

                        if (text[position] == '\'')
                        {
                            if (position + 1 < text.Length && text[position + 1] == '\'')
                            {
                                value.Append('\'');
                                position += 2;
                                continue;
                            }

                            position++;
                            break;
                        }

                        value.Append(text[position++]);
                    }

                    result.Add(new Token { Kind = TokenKind.Text, Text = text.Substring(start, position - start), Value = value.ToString(), Position = start });
                }
                else if (c == '#')
                {
                    var end = text.IndexOf('#', position + 1);
                    if (end < 0)
                    {
                        throw new CriteriaParserException("Unterminated date", start);
                    }

                    var body = text.Substring(position + 1, end - position - 1);
                    if (!DateTime.TryParse(body, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    {
                        throw new CriteriaParserException("Not a date: '" + body + "'", start);
                    }

                    position = end + 1;
                    result.Add(new Token { Kind = TokenKind.Date, Text = text.Substring(start, position - start), Value = date, Position = start });
                }
                else if (c == '?')
                {
                    position++;
                    result.Add(new Token { Kind = TokenKind.Parameter, Text = "?", Position = start });
                }
                else
                {
                    string symbol = null;
                    foreach (var candidate in Symbols)
                    {
                        if (string.CompareOrdinal(text, position, candidate, 0, candidate.Length) == 0)
                        {
                            symbol = candidate;
                            break;
                        }
                    }

                    if (symbol == null)
                    {
                        throw new CriteriaParserException("Unexpected character '" + c + "'", start);
                    }

                    position += symbol.Length;
                    result.Add(new Token { Kind = TokenKind.Symbol, Text = symbol, Position = start });
                }
            }
        }

        private static bool PreviousEndsOperand(List<Token> tokens)
        {
            if (tokens.Count == 0)
            {
                return false;
            }

            var last = tokens[tokens.Count - 1];
            return last.Kind == TokenKind.Name || (last.Kind == TokenKind.Symbol && (last.Text == ")" || last.Text == "]"));
        }

        private static Token ReadNumber(string text, ref int position)
        {
            var start = position;
            while (position < text.Length && char.IsDigit(text[position]))
            {
                position++;
            }

            var fractional = false;
            if (position + 1 < text.Length && text[position] == '.' && char.IsDigit(text[position + 1]))
            {
                fractional = true;
                position++;
                while (position < text.Length && char.IsDigit(text[position]))
                {
                    position++;
                }
            }

            if (position < text.Length && (text[position] == 'e' || text[position] == 'E'))
            {
                var exponent = position + 1;
                if (exponent < text.Length && (text[exponent] == '+' || text[exponent] == '-'))
                {
                    exponent++;
                }

                if (exponent < text.Length && char.IsDigit(text[exponent]))
                {
                    fractional = true;
                    position = exponent;
                    while (position < text.Length && char.IsDigit(text[position]))
                    {
                        position++;
                    }
                }
            }

            var digits = text.Substring(start, position - start);
            var suffix = position < text.Length ? char.ToLowerInvariant(text[position]) : '\0';
            object value;
            var culture = CultureInfo.InvariantCulture;
            switch (suffix)
            {
                case 'm':
                    value = decimal.Parse(digits, NumberStyles.Float, culture);
                    position++;
                    break;
                case 'd':
                    value = double.Parse(digits, NumberStyles.Float, culture);
                    position++;
                    break;
                case 'f':
                    value = float.Parse(digits, NumberStyles.Float, culture);
                    position++;
                    break;
                case 'l' when !fractional:
                    value = long.Parse(digits, culture);
                    position++;
                    break;
                default:
                    if (fractional)
                    {
                        value = double.Parse(digits, NumberStyles.Float, culture);
                    }
                    else if (int.TryParse(digits, NumberStyles.None, culture, out var small))
                    {
                        value = small;
                    }
                    else if (long.TryParse(digits, NumberStyles.None, culture, out var large))
                    {
                        value = large;
                    }
                    else
                    {
                        value = decimal.Parse(digits, culture);
                    }

                    break;
            }

            if (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_'))
            {
                throw new CriteriaParserException("Malformed number", start);
            }

            return new Token { Kind = TokenKind.Number, Text = text.Substring(start, position - start), Value = value, Position = start };
        }
    }
}
