using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Reads formula source text (the script dialect the formula editor highlights: var, function, if,
/// else, return, while, for, break, continue, the usual operators, member access, calls, string and
/// number literals, comments) into a program tree. A text that does not follow the grammar raises a
/// ParseException with the row and column of the offending token.
/// </summary>
internal sealed class FormulaParser
{
    private enum TokenKind
    {
        End,
        Identifier,
        Keyword,
        Number,
        String,
        Punctuator
    }

    private sealed class Token
    {
        public TokenKind Kind;
        public string Text;
        public object Value;
        public int Row;
        public int Column;
    }

    private static readonly HashSet<string> Keywords = new HashSet<string>
    {
        "var", "let", "const", "function", "if", "else", "return", "while", "for", "break", "continue",
        "true", "false", "null", "undefined", "typeof"
    };

    // Longest first, so ">=" is read before ">".
    private static readonly string[] Punctuators =
    {
        "===", "!==", "==", "!=", "<=", ">=", "&&", "||", "++", "--", "+=", "-=", "*=", "/=",
        "+", "-", "*", "/", "%", "<", ">", "!", "=", "?", ":", "(", ")", "{", "}", "[", "]", ",", ";", "."
    };

    private readonly List<Token> tokens;

    private int position;

    private FormulaParser(string source)
    {
        tokens = Tokenize(source ?? string.Empty);
    }

    public static FormulaProgram Parse(string source)
    {
        var parser = new FormulaParser(source);
        var body = new List<FormulaStatement>();
        while (parser.Current.Kind != TokenKind.End)
        {
            body.Add(parser.ParseStatement());
        }
        return new FormulaProgram(body);
    }

    private static ParseException Error(string message, int row, int column)
    {
        return new ParseException(string.Format(CultureInfo.InvariantCulture, "Line {0}, column {1}: {2}", row, column, message))
        {
            Detail = message,
            Row = row,
            Column = column
        };
    }

    private static List<Token> Tokenize(string source)
    {
        var result = new List<Token>();
        int index = 0, row = 1, lineStart = 0;
        while (true)
        {
            // Skip white space and comments, counting lines for error positions.
            while (index < source.Length)
            {
                char c = source[index];
                if (c == '\n')
                {
                    row++;
                    index++;
                    lineStart = index;
                }
                else if (char.IsWhiteSpace(c))
                {
                    index++;
                }
                else if (c == '/' && index + 1 < source.Length && source[index + 1] == '/')
                {
                    while (index < source.Length && source[index] != '\n')
                    {
                        index++;
                    }
                }
                else if (c == '/' && index + 1 < source.Length && source[index + 1] == '*')
                {
                    int end = source.IndexOf("*/", index + 2, StringComparison.Ordinal);
                    if (end < 0)
                    {
                        throw Error("Unterminated comment", row, index - lineStart + 1);
                    }
                    for (int i = index; i < end; i++)
                    {
                        if (source[i] == '\n')
                        {
                            row++;
                            lineStart = i + 1;
                        }
                    }
                    index = end + 2;
                }
                else
                {
                    break;
                }
            }

            var token = new Token { Row = row, Column = index - lineStart + 1 };
            if (index >= source.Length)
            {
                token.Kind = TokenKind.End;
                token.Text = "end of input";
                result.Add(token);
                return result;
            }

            char first = source[index];
            if (char.IsLetter(first) || first == '_' || first == '$')
            {
                int start = index;
                while (index < source.Length && (char.IsLetterOrDigit(source[index]) || source[index] == '_' || source[index] == '$'))
                {
                    index++;
                }
                token.Text = source.Substring(start, index - start);
                token.Kind = Keywords.Contains(token.Text) ? TokenKind.Keyword : TokenKind.Identifier;
            }
            else if (char.IsDigit(first) || (first == '.' && index + 1 < source.Length && char.IsDigit(source[index + 1])))
            {
                int start = index;
                while (index < source.Length && char.IsDigit(source[index]))
                {
                    index++;
                }
                if (index < source.Length && source[index] == '.')
                {
                    index++;
                    while (index < source.Length && char.IsDigit(source[index]))
                    {
                        index++;
                    }
                }
                if (index < source.Length && (source[index] == 'e' || source[index] == 'E'))
                {
                    int mark = index;
                    index++;
                    if (index < source.Length && (source[index] == '+' || source[index] == '-'))
                    {
                        index++;
                    }
                    if (index >= source.Length || !char.IsDigit(source[index]))
                    {
                        index = mark;
                    }
                    while (index < source.Length && char.IsDigit(source[index]))
                    {
                        index++;
                    }
                }
                if (index < source.Length && (char.IsLetter(source[index]) || source[index] == '_'))
                {
                    throw Error("Invalid number", row, token.Column);
                }
                token.Text = source.Substring(start, index - start);
                token.Kind = TokenKind.Number;
                // Numbers are read as decimal so money amounts keep their exact digits; only a
                // number too large for decimal becomes a double.
                if (decimal.TryParse(token.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                {
                    token.Value = (FormulaValue)number;
                }
                else
                {
                    token.Value = (FormulaValue)double.Parse(token.Text, NumberStyles.Float, CultureInfo.InvariantCulture);
                }
            }
            else if (first == '"' || first == '\'')
            {
                var text = new StringBuilder();
                index++;
                while (true)
                {
                    if (index >= source.Length || source[index] == '\n')
                    {
                        throw Error("Unterminated string", token.Row, token.Column);
                    }
                    char c = source[index++];
                    if (c == first)
                    {
                        break;
                    }
                    if (c == '\\' && index < source.Length)
                    {
                        char escaped = source[index++];
                        switch (escaped)
                        {
                            case 'n': text.Append('\n'); break;
                            case 't': text.Append('\t'); break;
                            case 'r': text.Append('\r'); break;
                            default: text.Append(escaped); break;
                        }
                    }
                    else
                    {
                        text.Append(c);
                    }
                }
                token.Kind = TokenKind.String;
                token.Text = text.ToString();
                token.Value = (FormulaValue)token.Text;
            }
            else
            {
                string punctuator = null;
                foreach (var candidate in Punctuators)
                {
                    if (string.CompareOrdinal(source, index, candidate, 0, candidate.Length) == 0)
                    {
                        punctuator = candidate;
                        break;
                    }
                }
                if (punctuator == null)
                {
                    throw Error("Unexpected character '" + first + "'", row, token.Column);
                }
                index += punctuator.Length;
                token.Kind = TokenKind.Punctuator;
                token.Text = punctuator;
            }
            result.Add(token);
        }
    }

    private Token Current => tokens[position];

    private Token Next()
    {
        var token = tokens[position];
        if (token.Kind != TokenKind.End)
        {
            position++;
        }
        return token;
    }

    private bool Is(string text)
    {
        var token = Current;
        return (token.Kind == TokenKind.Punctuator || token.Kind == TokenKind.Keyword) && token.Text == text;
    }

    private bool Accept(string text)
    {
        if (Is(text))
        {
            Next();
            return true;
        }
        return false;
    }

    private Token Expect(string text)
    {
        if (!Is(text))
        {
            throw Unexpected("'" + text + "'");
        }
        return Next();
    }

    private ParseException Unexpected(string expected)
    {
        var token = Current;
        string found = token.Kind == TokenKind.End ? "end of input" : "'" + token.Text + "'";
        return Error("Unexpected " + found + (expected == null ? string.Empty : ", expected " + expected), token.Row, token.Column);
    }

    private string ExpectIdentifier()
    {
        if (Current.Kind != TokenKind.Identifier)
        {
            throw Unexpected("a name");
        }
        return Next().Text;
    }

    /// <summary>
    /// A semicolon ends a statement; it may be left out before '}', at the end of the text or at
    /// the end of a line.
    /// </summary>
    private void EndStatement(Token statementStart)
    {
        if (Accept(";") || Is("}") || Current.Kind == TokenKind.End)
        {
            return;
        }
        if (Current.Row > tokens[position - 1].Row)
        {
            return;
        }
        throw Unexpected("';'");
    }

    private FormulaStatement ParseStatement()
    {
        var start = Current;
        FormulaStatement statement;
        if (Is("{"))
        {
            statement = ParseBlock();
        }
        else if (Accept(";"))
        {
            statement = new FormulaBlock(new List<FormulaStatement>());
        }
        else if (Is("var") || Is("let") || Is("const"))
        {
            Next();
            statement = ParseDeclarations();
            EndStatement(start);
        }
        else if (Accept("function"))
        {
            string name = ExpectIdentifier();
            statement = new FormulaFunctionDeclaration(name, ParseFunctionRest(name));
        }
        else if (Accept("if"))
        {
            Expect("(");
            var condition = ParseExpression();
            Expect(")");
            var whenTrue = ParseStatement();
            FormulaStatement whenFalse = null;
            if (Accept("else"))
            {
                whenFalse = ParseStatement();
            }
            statement = new FormulaIf(condition, whenTrue, whenFalse);
        }
        else if (Accept("while"))
        {
            Expect("(");
            var condition = ParseExpression();
            Expect(")");
            statement = new FormulaLoop(null, condition, null, ParseStatement());
        }
        else if (Accept("for"))
        {
            Expect("(");
            FormulaStatement init = null;
            if (Is("var") || Is("let") || Is("const"))
            {
                Next();
                init = ParseDeclarations();
            }
            else if (!Is(";"))
            {
                init = new FormulaExpressionStatement(ParseExpression());
            }
            Expect(";");
            var condition = Is(";") ? null : ParseExpression();
            Expect(";");
            var update = Is(")") ? null : ParseExpression();
            Expect(")");
            statement = new FormulaLoop(init, condition, update, ParseStatement());
        }
        else if (Accept("return"))
        {
            FormulaNodeExpression value = null;
            if (!Is(";") && !Is("}") && Current.Kind != TokenKind.End && Current.Row == start.Row)
            {
                value = ParseExpression();
            }
            EndStatement(start);
            statement = new FormulaJump(FormulaCompletionType.Return, value);
        }
        else if (Accept("break"))
        {
            EndStatement(start);
            statement = new FormulaJump(FormulaCompletionType.Break, null);
        }
        else if (Accept("continue"))
        {
            EndStatement(start);
            statement = new FormulaJump(FormulaCompletionType.Continue, null);
        }
        else
        {
            statement = new FormulaExpressionStatement(ParseExpression());
            EndStatement(start);
        }
        statement.Row = start.Row;
        statement.Column = start.Column;
        return statement;
    }

    private FormulaBlock ParseBlock()
    {
        Expect("{");
        var body = new List<FormulaStatement>();
        while (!Is("}"))
        {
            if (Current.Kind == TokenKind.End)
            {
                throw Unexpected("'}'");
            }
            body.Add(ParseStatement());
        }
        Next();
        return new FormulaBlock(body);
    }

    private FormulaStatement ParseDeclarations()
    {
        var names = new List<string>();
        var values = new List<FormulaNodeExpression>();
        do
        {
            names.Add(ExpectIdentifier());
            values.Add(Accept("=") ? ParseAssignment() : null);
        }
        while (Accept(","));
        return new FormulaDeclaration(names, values);
    }

    private FormulaFunctionBody ParseFunctionRest(string name)
    {
        Expect("(");
        var parameters = new List<string>();
        if (!Is(")"))
        {
            do
            {
                parameters.Add(ExpectIdentifier());
            }
            while (Accept(","));
        }
        Expect(")");
        var body = ParseBlock();
        return new FormulaFunctionBody(name, parameters, body.Body);
    }

    private FormulaNodeExpression ParseExpression()
    {
        return ParseAssignment();
    }

    private FormulaNodeExpression ParseAssignment()
    {
        var start = Current;
        var target = ParseConditional();
        if (Is("=") || Is("+=") || Is("-=") || Is("*=") || Is("/="))
        {
            string op = Next().Text;
            if (!(target is FormulaIdentifier) && !(target is FormulaMember))
            {
                throw Error("Invalid assignment target", start.Row, start.Column);
            }
            var value = ParseAssignment();
            return At(new FormulaAssignment(target, op == "=" ? null : op.Substring(0, 1), value), start);
        }
        return target;
    }

    private FormulaNodeExpression ParseConditional()
    {
        var start = Current;
        var condition = ParseBinary(0);
        if (Accept("?"))
        {
            var whenTrue = ParseAssignment();
            Expect(":");
            var whenFalse = ParseAssignment();
            return At(new FormulaConditional(condition, whenTrue, whenFalse), start);
        }
        return condition;
    }

    private static readonly string[][] BinaryLevels =
    {
        new[] { "||" },
        new[] { "&&" },
        new[] { "==", "!=", "===", "!==" },
        new[] { "<", ">", "<=", ">=" },
        new[] { "+", "-" },
        new[] { "*", "/", "%" }
    };

    private FormulaNodeExpression ParseBinary(int level)
    {
        if (level == BinaryLevels.Length)
        {
            return ParseUnary();
        }
        var start = Current;
        var left = ParseBinary(level + 1);
        while (Current.Kind == TokenKind.Punctuator && Array.IndexOf(BinaryLevels[level], Current.Text) >= 0)
        {
            string op = Next().Text;
            var right = ParseBinary(level + 1);
            left = At(new FormulaBinary(op, left, right), start);
        }
        return left;
    }

    private FormulaNodeExpression ParseUnary()
    {
        var start = Current;
        if (Is("!") || Is("-") || Is("+") || Is("typeof"))
        {
            string op = Next().Text;
            return At(new FormulaUnary(op, ParseUnary()), start);
        }
        if (Is("++") || Is("--"))
        {
            string op = Next().Text;
            var target = ParseUnary();
            if (!(target is FormulaIdentifier) && !(target is FormulaMember))
            {
                throw Error("Invalid increment target", start.Row, start.Column);
            }
            return At(new FormulaUpdate(target, op == "++" ? 1 : -1, true), start);
        }
        var expression = ParsePostfix();
        if ((Is("++") || Is("--")) && Current.Row == tokens[position - 1].Row)
        {
            if (!(expression is FormulaIdentifier) && !(expression is FormulaMember))
            {
                throw Error("Invalid increment target", start.Row, start.Column);
            }
            string op = Next().Text;
            return At(new FormulaUpdate(expression, op == "++" ? 1 : -1, false), start);
        }
        return expression;
    }

    private FormulaNodeExpression ParsePostfix()
    {
        var start = Current;
        var expression = ParsePrimary();
        while (true)
        {
            if (Accept("."))
            {
                var nameToken = Current;
                if (nameToken.Kind != TokenKind.Identifier && nameToken.Kind != TokenKind.Keyword)
                {
                    throw Unexpected("a member name");
                }
                Next();
                expression = At(new FormulaMember(expression, new FormulaLiteral(nameToken.Text), nameToken.Text), start);
            }
            else if (Accept("["))
            {
                var index = ParseExpression();
                Expect("]");
                expression = At(new FormulaMember(expression, index, null), start);
            }
            else if (Accept("("))
            {
                var arguments = new List<FormulaNodeExpression>();
                if (!Is(")"))
                {
                    do
                    {
                        arguments.Add(ParseAssignment());
                    }
                    while (Accept(","));
                }
                Expect(")");
                expression = At(new FormulaCall(expression, arguments), start);
            }
            else
            {
                return expression;
            }
        }
    }

    private FormulaNodeExpression ParsePrimary()
    {
        var token = Current;
        switch (token.Kind)
        {
            case TokenKind.Number:
            case TokenKind.String:
                Next();
                return At(new FormulaLiteral((FormulaValue)token.Value), token);
            case TokenKind.Identifier:
                Next();
                return At(new FormulaIdentifier(token.Text), token);
            case TokenKind.Keyword:
                switch (token.Text)
                {
                    case "true":
                        Next();
                        return At(new FormulaLiteral(FormulaValue.True), token);
                    case "false":
                        Next();
                        return At(new FormulaLiteral(FormulaValue.False), token);
                    case "null":
                        Next();
                        return At(new FormulaLiteral(FormulaValue.Null), token);
                    case "undefined":
                        Next();
                        return At(new FormulaLiteral(FormulaValue.Undefined), token);
                    case "function":
                        Next();
                        string name = Current.Kind == TokenKind.Identifier ? Next().Text : string.Empty;
                        return At(new FormulaFunctionLiteral(ParseFunctionRest(name)), token);
                }
                break;
            case TokenKind.Punctuator:
                if (Accept("("))
                {
                    var inner = ParseExpression();
                    Expect(")");
                    return inner;
                }
                if (Accept("["))
                {
                    var items = new List<FormulaNodeExpression>();
                    if (!Is("]"))
                    {
                        do
                        {
                            items.Add(ParseAssignment());
                        }
                        while (Accept(","));
                    }
                    Expect("]");
                    return At(new FormulaArrayLiteral(items), token);
                }
                break;
        }
        throw Unexpected(null);
    }

    private static FormulaNodeExpression At(FormulaNodeExpression node, Token token)
    {
        node.Row = token.Row;
        node.Column = token.Column;
        return node;
    }
}
