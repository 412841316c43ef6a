/*
 * Converts formula values to numbers, booleans, text and constant expressions. Two sentinels,
 * DefaultSettings.DefaultMode and StoreDefaults.DefaultSortOrder, are recognised by reference
 * identity rather than by kind, and each converter either maps them to fixed results or rejects
 * them. Property values are unwrapped through IExpressionSource when one is present, and kinds a
 * converter does not handle go through Coerce with a ConvertOption before that converter retries
 * on the result.
 */
using System;

internal sealed class FormulaTypeConversion
{
    /// <summary>
    /// Returns sentinels and built-in values untouched and evaluates anything else as an expression
    /// under the given option; the converters below rely on this to reduce unhandled kinds to ones
    /// they can read.
    /// </summary>
    public static FormulaValue Coerce(FormulaValue evaluate, ConvertOption option) {
        if(ReferenceEquals(evaluate, DefaultSettings.DefaultMode) || ReferenceEquals(evaluate, StoreDefaults.DefaultSortOrder)) {
            return evaluate;
        }
        if(evaluate.IsBuiltIn()) {
            return evaluate;
        }
        return evaluate.ToExpression().Evaluate(option);
    }
    /// <summary>
    /// Thin aliases, each forwarding unchanged to the converter named in its body.
    /// </summary>
    public static FormulaValue ToPrimitive(FormulaValue value, ConvertOption option) => Coerce(value, option);
    public static bool ToBoolean(FormulaValue value) => IsTruthy(value);
    public static double ToNumber(FormulaValue value) => ToDouble(value);
    public static uint ToUInt32(FormulaValue value) => ToUInt(value);
    public static ExpressionDefinition GetEffectiveKind(FormulaValue value) => GetKind(value);
    /// <summary>
    /// Order matters: a property counts as true before the sentinel test runs, so only a bare
    /// sentinel is false. Doubles are false at 0 or NaN, decimals at 0, strings when null or empty,
    /// and every other kind is true.
    /// </summary>
    public static bool IsTruthy(FormulaValue value) {
        if(value.IsBool()) {
            return value.GetBool();
        }
        if(value.IsProperty()) {
            return true;
        }
        if(ReferenceEquals(value, StoreDefaults.DefaultSortOrder) || ReferenceEquals(value, DefaultSettings.DefaultMode)) {
            return false;
        }
        if(value.IsDouble()) {
            double v = value.GetDouble();
            if(v == 0 || double.IsNaN(v)) return false;
            return true;
        }
        if(value.IsDecimal()) {
            return value.GetDecimal() != 0;
        }
        if(value.IsString()) {
            return !string.IsNullOrEmpty(value.GetString());
        }
        return true;
    }
    /// <summary>
    /// Doubles and decimals return directly; a property is replaced by its source's value, then
    /// DefaultSortOrder maps to NaN, DefaultMode to 0, booleans to 1 or 0, and strings are parsed.
    /// Anything else is coerced with ConvertOption.Number and converted again.
    /// </summary>
    public static double ToDouble(FormulaValue node) {
        if(node.IsDouble()) return node.GetDouble();
        if(node.IsDecimal()) return Convert.ToDouble(node.GetDecimal());
        if(node.IsProperty()) {
            IExpressionSource property = node.GetProperty<IExpressionSource>();
            if(property != null) node = property.GetValue();
        }
        if(ReferenceEquals(node, StoreDefaults.DefaultSortOrder)) {
            return double.NaN;
        }
        if(ReferenceEquals(node, DefaultSettings.DefaultMode)) {
            return 0;
        }
        if(node.IsBool()) {
            if(!node.GetBool())
                return 0;
            else
                return 1;
        }
        if(node.IsString()) {
            // The text is normalized first; an empty result counts as 0, and the looked-up
            // keywords give positive or negative infinity.
            string sValue = FunctionDefinition.NormalizeNumber(node.GetString());
            if(string.IsNullOrEmpty(sValue))
                return 0;
            if(ResourceStrings.Lookup(-467421319).Equals(sValue) || ResourceStrings.Lookup(-467444918).Equals(sValue))
                return double.PositiveInfinity;
            else if(ResourceStrings.Lookup(-467447223).Equals(sValue))
                return double.NegativeInfinity;
            else
                try {
                    // The prefix is two characters long, hence Substring(2). The hex digits must
                    // fit a uint, otherwise the OverflowException handler below answers.
                    if(sValue.StartsWith(ResourceStrings.Lookup(-467445630), StringComparison.OrdinalIgnoreCase))
                        return uint.Parse(sValue.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
                    else {
                        // Only a sign, a dot or a digit may start a parsed number: "12.5" gives
                        // 12.5, while "abc" gives NaN without any parse attempt.
                        char chr = sValue[0];
                        if(chr == '+' || chr == '-' || chr == '.' || Char.IsDigit(chr)) {
                            double v = double.Parse(sValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                            // A zero parsed from text starting with the looked-up prefix is
                            // returned as -0d, and ToWholeDouble later passes such a zero through
                            // unchanged.
                            if(sValue.StartsWith(ResourceStrings.Lookup(-467442407)) && v.Equals(0d))
                                return -0d;
                            return v;
                        }
                        else {
                            return double.NaN;
                        }
                    }
                } catch(OverflowException) {
                    // An OverflowException from either parse, such as hex digits too large for a
                    // uint, gives negative infinity when the text starts with the looked-up prefix
                    // and positive infinity otherwise; any other failure gives NaN.
                    return (sValue.StartsWith(ResourceStrings.Lookup(-467442407))) ? double.NegativeInfinity : double.PositiveInfinity;
                } catch {
                    return double.NaN;
                }
        }
        return ToDouble(Coerce(node, ConvertOption.Number));
    }
    public static decimal ToDecimal(FormulaValue node) {
        if(node.IsDecimal()) return node.GetDecimal();
        if(node.IsDouble()) {
            try {
                return Convert.ToDecimal(node.GetDouble());
            } catch(OverflowException) {
                return 0m;
            }
        }
        if(node.IsProperty()) {
            IExpressionSource property = node.GetProperty<IExpressionSource>();
            if(property != null) node = property.GetValue();
        }
        if(ReferenceEquals(node, StoreDefaults.DefaultSortOrder)) {
            return 0m;
        }
        if(ReferenceEquals(node, DefaultSettings.DefaultMode)) {
            return 0m;
        }
        if(node.IsBool()) {
            if(!node.GetBool())
                return 0m;
            else
                return 1m;
        }
        if(node.IsString()) {
            string sValue = node.GetString().Trim();
            if(string.IsNullOrEmpty(sValue))
                return 0;
            try {
                if(sValue.StartsWith(ResourceStrings.Lookup(-467445630), StringComparison.OrdinalIgnoreCase))
                    return (decimal)uint.Parse(sValue.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
                else {
                    char currentChar = sValue[0];
                    if(currentChar == '-' || currentChar == '+' || currentChar == '.' || Char.IsDigit(currentChar)) {
                        decimal v = decimal.Parse(sValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                        if(sValue.StartsWith(ResourceStrings.Lookup(-467442407)) && v.Equals(0m))
                            return 0m;
                        return v;
                    }
                    else {
                        return 0m;
                    }
                }
            } catch {
                return 0m;
            }
        }
        return ToDecimal(Coerce(node, ConvertOption.Number));
    }
    /// <summary>
    /// Truncates toward zero through a long cast, so 3.7 gives 3 and -3.7 gives -3; NaN gives 0,
    /// while zero and both infinities come back unchanged.
    /// </summary>
    public static double ToWholeDouble(FormulaValue node) {
        double num = ToDouble(node);
        if(double.IsNaN(num))
            return 0;
        if(num == 0 || double.IsInfinity(num))
            return num;
        return (long)num;
    }
    /// <summary>
    /// Casts through uint before int, so large values wrap rather than saturate: 3000000000 becomes
    /// uint 3000000000 and then int -1294967296.
    /// </summary>
    public static int ToInt(FormulaValue node) {
        return unchecked((int)(uint)ToDouble(node));
    }
    public static uint ToUInt(FormulaValue node) {
        return unchecked((uint)ToDouble(node));
    }
    /// <summary>
    /// Same path as ToInt, but cut to 16 bits: 70000 wraps to 4464.
    /// </summary>
    public static ushort ToUShort(FormulaValue node) {
        return unchecked((ushort)(uint)ToDouble(node));
    }
    /// <summary>
    /// Strings return as they are; after a property is unwrapped, sentinels use their own labels,
    /// booleans one of two looked-up words, numbers their formatters, and other kinds are coerced
    /// with ConvertOption.Text and converted again.
    /// </summary>
    public static string ToText(FormulaValue node) {
        if(node.IsString())
            return node.GetString();
        if(node.IsProperty()) {
            IExpressionSource property = node.GetProperty<IExpressionSource>();
            if(property != null) node = property.GetValue();
        }
        if(ReferenceEquals(node, StoreDefaults.DefaultSortOrder)) {
            return StoreDefaults.DefaultTitle;
        }
        if(ReferenceEquals(node, DefaultSettings.DefaultMode)) {
            return DefaultSettings.Label;
        }
        if(node.IsBool()) {
            return (node.GetBool()) ? ResourceStrings.Lookup(-467442856) : ResourceStrings.Lookup(-467442868);
        }
        if(node.IsDouble()) {
            return NumberPrototype.NumberToPlainString(node.GetDouble());
        }
        if(node.IsDecimal()) {
            return FormulaFunctions.FormatDecimal(node.GetDecimal());
        }
        return ToText(Coerce(node, ConvertOption.Text));
    }
    /// <summary>
    /// Wraps a primitive in a constant from the context's matching factory; a property already
    /// converts to an expression, while sentinels and any unhandled kind throw the context's type
    /// error.
    /// </summary>
    public static FormulaExpression ToConstant(Context context, FormulaValue node) {
        if(node.IsProperty()) return node.ToExpression();
        if(ReferenceEquals(node, StoreDefaults.DefaultSortOrder)) throw new ErrorDetailException(context.GetTypeError());
        if(ReferenceEquals(node, DefaultSettings.DefaultMode)) throw new ErrorDetailException(context.GetTypeError());
        if(node.IsBool()) return context.GetBooleanFactory().Construct(node.GetBool());
        if(node.IsDouble()) return context.GetNumberFactory().Construct(node.GetDouble());
        if(node.IsDecimal()) return context.GetDecimalFactory().Construct(node.GetDecimal());
        if(node.IsString()) return context.GetStringFactory().Construct(node);
        throw new ErrorDetailException(context.GetTypeError());
    }
    /// <summary>
    /// A property reports its source's definition, or Object when it has no IExpressionSource;
    /// every other value reports its own kind.
    /// </summary>
    public static ExpressionDefinition GetKind(FormulaValue node) {
        if(node.IsProperty()) {
            IExpressionSource property = node.GetProperty<IExpressionSource>();
            if(property != null) return property.GetDefinition();
            return ExpressionDefinition.Object;
        }
        return node.GetKind();
    }

    /// <summary>
    /// The three overloads reject either sentinel with a type error and add detail as arguments
    /// grow: the second attaches the context's errors and the span, the third also a per-sentinel
    /// message formatted with the given name.
    /// </summary>
    public static void ThrowIfInvalid(Context context, FormulaValue node) {
        if(ReferenceEquals(node, StoreDefaults.DefaultSortOrder) || ReferenceEquals(node, DefaultSettings.DefaultMode)) {
            throw new ErrorDetailException(context.GetTypeError());
        }
    }

    public static void ThrowIfInvalid(Context context, FormulaValue node, DateSpan span) {
        if(ReferenceEquals(node, StoreDefaults.DefaultSortOrder) || ReferenceEquals(node, DefaultSettings.DefaultMode)) {
            throw new ErrorDetailException(context.GetTypeError()).WithErrors(context).WithContext(span);
        }
    }

    public static void ThrowIfInvalid(Context context, FormulaValue node, string name, DateSpan span) {
        if(ReferenceEquals(node, StoreDefaults.DefaultSortOrder)) {
            string message = string.Format(ResourceStrings.Lookup(-467421431), name);
            throw new ErrorDetailException(context.GetTypeError(), message).WithErrors(context).WithContext(span);
        }
        if(ReferenceEquals(node, DefaultSettings.DefaultMode)) {
            string message = string.Format(ResourceStrings.Lookup(-467421423), name);
            throw new ErrorDetailException(context.GetTypeError(), message).WithErrors(context).WithContext(span);
        }
    }
}
