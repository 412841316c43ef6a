using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// The standard names every formula sees besides its variables: Math, parseFloat, parseInt, isNaN,
/// and the methods of numbers (toFixed, toString) and strings (toUpperCase, toLowerCase, trim,
/// substring, indexOf). Math keeps decimal numbers decimal where it can.
/// </summary>
internal static class FormulaBuiltins
{
    private static FormulaValue Function(Context context, Func<FormulaValue, FormulaValue[], FormulaValue> body)
    {
        return new DelegateFunction(context, body);
    }

    public static void Declare(FormulaEnvironment environment, Context context)
    {
        var math = new FormulaExpression();
        math.SetMember("PI", Math.PI);
        math.SetMember("E", Math.E);
        math.SetMember("abs", Function(context, (self, a) => Unary(FormulaArguments.GetItem(a, 0), Math.Abs, Math.Abs)));
        math.SetMember("floor", Function(context, (self, a) => Unary(FormulaArguments.GetItem(a, 0), Math.Floor, Math.Floor)));
        math.SetMember("ceil", Function(context, (self, a) => Unary(FormulaArguments.GetItem(a, 0), Math.Ceiling, Math.Ceiling)));
        // Half-way values go up, as in JavaScript: round(2.5) is 3 and round(-2.5) is -2.
        math.SetMember("round", Function(context, (self, a) => Unary(FormulaArguments.GetItem(a, 0), m => Math.Floor(m + 0.5m), d => Math.Floor(d + 0.5))));
        math.SetMember("max", Function(context, (self, a) => Extreme(a, 1)));
        math.SetMember("min", Function(context, (self, a) => Extreme(a, -1)));
        math.SetMember("pow", Function(context, (self, a) => Math.Pow(FormulaArguments.GetItem(a, 0).ToNumber(), FormulaArguments.GetItem(a, 1).ToNumber())));
        math.SetMember("sqrt", Function(context, (self, a) => Math.Sqrt(FormulaArguments.GetItem(a, 0).ToNumber())));
        math.SetMember("log", Function(context, (self, a) => Math.Log(FormulaArguments.GetItem(a, 0).ToNumber())));
        math.SetMember("exp", Function(context, (self, a) => Math.Exp(FormulaArguments.GetItem(a, 0).ToNumber())));
        environment.Declare("Math", math);

        environment.Declare("parseFloat", Function(context, (self, a) => ParseNumber(FormulaArguments.GetItem(a, 0).ToString(), false)));
        environment.Declare("parseInt", Function(context, (self, a) => ParseNumber(FormulaArguments.GetItem(a, 0).ToString(), true)));
        environment.Declare("isNaN", Function(context, (self, a) => double.IsNaN(FormulaArguments.GetItem(a, 0).ToNumber())));
    }

    private static FormulaValue Unary(FormulaValue value, Func<decimal, decimal> onDecimal, Func<double, double> onDouble)
    {
        return value.IsDecimal() ? (FormulaValue)onDecimal(value.GetDecimal()) : onDouble(value.ToNumber());
    }

    /// <summary>
    /// The largest (sign 1) or smallest (sign -1) argument; NaN if any is not a number, and
    /// -Infinity or Infinity with no arguments.
    /// </summary>
    private static FormulaValue Extreme(FormulaValue[] arguments, int sign)
    {
        if (arguments.Length == 0)
        {
            return sign > 0 ? double.NegativeInfinity : double.PositiveInfinity;
        }
        if (arguments.All(a => a.IsDecimal()))
        {
            var values = arguments.Select(a => a.GetDecimal());
            return sign > 0 ? values.Max() : values.Min();
        }
        var numbers = arguments.Select(a => a.ToNumber()).ToList();
        if (numbers.Any(double.IsNaN))
        {
            return double.NaN;
        }
        return sign > 0 ? numbers.Max() : numbers.Min();
    }

    /// <summary>
    /// Reads the longest number at the start of the text ("12.5%" gives 12.5); NaN when there is
    /// none. parseInt stops at the decimal point.
    /// </summary>
    private static FormulaValue ParseNumber(string text, bool integer)
    {
        text = text.Trim();
        int end = 0;
        if (end < text.Length && (text[end] == '-' || text[end] == '+'))
        {
            end++;
        }
        int digitsStart = end;
        while (end < text.Length && (char.IsDigit(text[end]) || (!integer && text[end] == '.' && text.IndexOf('.', digitsStart, end - digitsStart) < 0)))
        {
            end++;
        }
        var number = text.Substring(0, end);
        if (decimal.TryParse(number, NumberStyles.Number, CultureInfo.InvariantCulture, out var value))
        {
            return value;
        }
        return double.NaN;
    }

    /// <summary>
    /// The methods of a number or a string value, if the name is one of them.
    /// </summary>
    public static bool TryGetPrimitiveMember(Context context, FormulaValue target, string name, out FormulaValue member)
    {
        member = null;
        if (target.IsNumber())
        {
            switch (name)
            {
                case "toFixed":
                    member = Function(context, (self, a) => ToFixed(target, FormulaArguments.GetItem(a, 0).IsUndefined() ? 0 : (int)FormulaArguments.GetItem(a, 0).ToNumber()));
                    return true;
                case "toString":
                    member = Function(context, (self, a) => target.ToString());
                    return true;
            }
        }
        else if (target.IsString())
        {
            string text = target.GetString();
            switch (name)
            {
                case "toUpperCase":
                    member = Function(context, (self, a) => text.ToUpperInvariant());
                    return true;
                case "toLowerCase":
                    member = Function(context, (self, a) => text.ToLowerInvariant());
                    return true;
                case "trim":
                    member = Function(context, (self, a) => text.Trim());
                    return true;
                case "indexOf":
                    member = Function(context, (self, a) => text.IndexOf(FormulaArguments.GetItem(a, 0).ToString(), StringComparison.Ordinal));
                    return true;
                case "substring":
                    member = Function(context, (self, a) => Substring(text, FormulaArguments.GetItem(a, 0), FormulaArguments.GetItem(a, 1)));
                    return true;
                case "toString":
                    member = Function(context, (self, a) => text);
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fixed-point text with the given number of decimals (0 to 20), rounding half away from zero.
    /// </summary>
    private static FormulaValue ToFixed(FormulaValue number, int digits)
    {
        if (digits < 0 || digits > 20)
        {
            throw new FormulaRuntimeException("toFixed() digits must be between 0 and 20", 0, 0);
        }
        var format = "F" + digits.ToString(CultureInfo.InvariantCulture);
        if (number.IsDecimal())
        {
            return Math.Round(number.GetDecimal(), Math.Min(digits, 28), MidpointRounding.AwayFromZero).ToString(format, CultureInfo.InvariantCulture);
        }
        return number.ToNumber().ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The text between two positions; the positions are clamped to the text and swapped when the
    /// end comes first.
    /// </summary>
    private static FormulaValue Substring(string text, FormulaValue start, FormulaValue end)
    {
        int from = Clamp(start.ToNumber(), text.Length);
        int to = end.IsUndefined() ? text.Length : Clamp(end.ToNumber(), text.Length);
        if (to < from)
        {
            (from, to) = (to, from);
        }
        return text.Substring(from, to - from);
    }

    private static int Clamp(double position, int length)
    {
        if (double.IsNaN(position) || position < 0)
        {
            return 0;
        }
        return position > length ? length : (int)position;
    }
}
