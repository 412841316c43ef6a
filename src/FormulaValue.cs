using System;
using System.Globalization;

/// <summary>
/// A value of the formula language: undefined, null, a boolean, a number (decimal, or double when a
/// double came in), a string, a formula object, or any other .NET object (enum values, model
/// objects, types, delegates) that formulas reach through their members.
/// </summary>
public sealed class FormulaValue
{
    public enum ValueKind
    {
        Undefined,
        Null,
        Boolean,
        Decimal,
        Double,
        String,
        Object
    }

    public static readonly FormulaValue Undefined = new FormulaValue(ValueKind.Undefined, null);

    public static readonly FormulaValue Null = new FormulaValue(ValueKind.Null, null);

    public static readonly FormulaValue True = new FormulaValue(ValueKind.Boolean, true);

    public static readonly FormulaValue False = new FormulaValue(ValueKind.Boolean, false);

    /// <summary>
    /// The empty string value.
    /// </summary>
    public static readonly FormulaValue Empty = new FormulaValue(ValueKind.String, string.Empty);

    private readonly ValueKind kind;

    private readonly object value;

    private FormulaValue(ValueKind kind, object value)
    {
        this.kind = kind;
        this.value = value;
    }

    public FormulaValue(string value)
        : this(ValueKind.String, value)
    {
    }

    public FormulaValue(FormulaExpression value)
        : this(ValueKind.Object, value)
    {
    }

    public ValueKind Kind => kind;

    public ExpressionDefinition GetKind()
    {
        switch (kind)
        {
            case ValueKind.Undefined: return ExpressionDefinition.Undefined;
            case ValueKind.Null: return ExpressionDefinition.Null;
            case ValueKind.Boolean: return ExpressionDefinition.Boolean;
            case ValueKind.String: return ExpressionDefinition.String;
            case ValueKind.Object: return ExpressionDefinition.Object;
            case ValueKind.Double: return ExpressionDefinition.Double;
            default: return ExpressionDefinition.Decimal;
        }
    }

    public bool IsUndefined() => kind == ValueKind.Undefined;

    /// <summary>
    /// True for null and for undefined, the two values that hold nothing.
    /// </summary>
    public bool IsNull() => kind == ValueKind.Null || kind == ValueKind.Undefined;

    public bool IsBool() => kind == ValueKind.Boolean;

    public bool IsNumber() => kind == ValueKind.Decimal || kind == ValueKind.Double;

    public bool IsDecimal() => kind == ValueKind.Decimal;

    public bool IsDouble() => kind == ValueKind.Double;

    public bool IsString() => kind == ValueKind.String;

    public bool IsObject() => kind == ValueKind.Object;

    public bool GetBool() => (bool)value;

    public string GetString() => (string)value;

    public decimal GetDecimal()
    {
        if (kind == ValueKind.Double)
        {
            return (decimal)(double)value;
        }
        return (decimal)value;
    }

    public double GetDouble()
    {
        if (kind == ValueKind.Decimal)
        {
            return (double)(decimal)value;
        }
        return (double)value;
    }

    /// <summary>
    /// The value as .NET sees it: null for null and undefined, otherwise the held object.
    /// </summary>
    public object ToObject() => value;

    /// <summary>
    /// The truth of a value where a condition needs one: false, 0, NaN, "", null and undefined are
    /// false; everything else is true.
    /// </summary>
    public bool IsTrue()
    {
        switch (kind)
        {
            case ValueKind.Undefined:
            case ValueKind.Null:
                return false;
            case ValueKind.Boolean:
                return (bool)value;
            case ValueKind.Decimal:
                return (decimal)value != decimal.Zero;
            case ValueKind.Double:
                var d = (double)value;
                return d != 0d && !double.IsNaN(d);
            case ValueKind.String:
                return ((string)value).Length != 0;
            default:
                return true;
        }
    }

    /// <summary>
    /// The number a value stands for: numbers as they are, booleans as 1 and 0, null as 0, strings
    /// parsed with the invariant culture (NaN when they are not a number), undefined as NaN.
    /// </summary>
    public double ToNumber()
    {
        switch (kind)
        {
            case ValueKind.Decimal:
                return (double)(decimal)value;
            case ValueKind.Double:
                return (double)value;
            case ValueKind.Boolean:
                return (bool)value ? 1d : 0d;
            case ValueKind.Null:
                return 0d;
            case ValueKind.String:
                var text = ((string)value).Trim();
                if (text.Length == 0)
                {
                    return 0d;
                }
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed) ? parsed : double.NaN;
            case ValueKind.Object:
                if (value is Enum)
                {
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
                if (value is IConvertible convertible && !(value is DateTime))
                {
                    try
                    {
                        return convertible.ToDouble(CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        return double.NaN;
                    }
                }
                return double.NaN;
            default:
                return double.NaN;
        }
    }

    /// <summary>
    /// Numbers print without trailing zeros and with the invariant culture (1.50 prints 1.5).
    /// </summary>
    public override string ToString()
    {
        switch (kind)
        {
            case ValueKind.Undefined:
                return "undefined";
            case ValueKind.Null:
                return "null";
            case ValueKind.Boolean:
                return (bool)value ? "true" : "false";
            case ValueKind.Decimal:
                return ((decimal)value / 1.000000000000000000000000000000000m).ToString(CultureInfo.InvariantCulture);
            case ValueKind.Double:
                var d = (double)value;
                if (double.IsNaN(d))
                {
                    return "NaN";
                }
                if (double.IsInfinity(d))
                {
                    return d > 0 ? "Infinity" : "-Infinity";
                }
                return d.ToString("R", CultureInfo.InvariantCulture);
            case ValueKind.String:
                return (string)value;
            default:
                return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public override bool Equals(object obj)
    {
        return obj is FormulaValue other && StrictEquals(this, other);
    }

    public override int GetHashCode()
    {
        if (IsNumber())
        {
            return ToNumber().GetHashCode();
        }
        return value == null ? (int)kind : value.GetHashCode();
    }

    /// <summary>
    /// Equality without conversion between kinds, except that a decimal and a double of the same
    /// number are equal.
    /// </summary>
    public static bool StrictEquals(FormulaValue left, FormulaValue right)
    {
        if (left.IsNumber() && right.IsNumber())
        {
            if (left.IsDecimal() && right.IsDecimal())
            {
                return left.GetDecimal() == right.GetDecimal();
            }
            return left.ToNumber() == right.ToNumber();
        }
        if (left.kind != right.kind)
        {
            return false;
        }
        switch (left.kind)
        {
            case ValueKind.Undefined:
            case ValueKind.Null:
                return true;
            case ValueKind.String:
                return string.Equals((string)left.value, (string)right.value, StringComparison.Ordinal);
            default:
                return Equals(left.value, right.value);
        }
    }

    /// <summary>
    /// Equality with conversion: null equals undefined, an enum value equals its name or its number,
    /// and a number equals a string or boolean that converts to it.
    /// </summary>
    public static bool LooseEquals(FormulaValue left, FormulaValue right)
    {
        if (left.IsNull() || right.IsNull())
        {
            return left.IsNull() && right.IsNull();
        }
        if (left.kind == right.kind || (left.IsNumber() && right.IsNumber()))
        {
            return StrictEquals(left, right);
        }
        if (left.value is Enum && right.IsString())
        {
            return string.Equals(left.value.ToString(), right.GetString(), StringComparison.Ordinal);
        }
        if (right.value is Enum && left.IsString())
        {
            return string.Equals(right.value.ToString(), left.GetString(), StringComparison.Ordinal);
        }
        if (left.IsObject() && right.IsObject())
        {
            return Equals(left.value, right.value);
        }
        if (left.IsObject() && !(left.value is Enum) || right.IsObject() && !(right.value is Enum))
        {
            return string.Equals(left.ToString(), right.ToString(), StringComparison.Ordinal);
        }
        return left.ToNumber() == right.ToNumber();
    }

    /// <summary>
    /// Wraps a .NET value: numbers of every width become decimal (double and float stay double),
    /// chars become strings, a Result of a formula value gives that value, and anything else is
    /// held as an object.
    /// </summary>
    public static FormulaValue FromObject(object value)
    {
        switch (value)
        {
            case null:
                return Null;
            case FormulaValue formulaValue:
                return formulaValue;
            case Result<FormulaValue> result:
                return result.ResultType == Views.ResultKind.Value ? FromObject(result.Value) : Undefined;
            case bool b:
                return b ? True : False;
            case string s:
                return new FormulaValue(ValueKind.String, s);
            case char c:
                return new FormulaValue(ValueKind.String, c.ToString());
            case decimal m:
                return new FormulaValue(ValueKind.Decimal, m);
            case double d:
                return new FormulaValue(ValueKind.Double, d);
            case float f:
                return new FormulaValue(ValueKind.Double, (double)f);
            case int _:
            case long _:
            case short _:
            case byte _:
            case sbyte _:
            case uint _:
            case ushort _:
            case ulong _:
                return new FormulaValue(ValueKind.Decimal, Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            default:
                return new FormulaValue(ValueKind.Object, value);
        }
    }

    public static implicit operator FormulaValue(bool value) => value ? True : False;

    public static implicit operator FormulaValue(decimal value) => new FormulaValue(ValueKind.Decimal, value);

    public static implicit operator FormulaValue(double value) => new FormulaValue(ValueKind.Double, value);

    public static implicit operator FormulaValue(int value) => new FormulaValue(ValueKind.Decimal, (decimal)value);

    public static implicit operator FormulaValue(string value) => value == null ? Null : new FormulaValue(ValueKind.String, value);

    public static implicit operator FormulaValue(FormulaExpression value) => value == null ? Null : new FormulaValue(ValueKind.Object, value);

    // The same readings under the names the program's callers give them: currency conversion
    // (HasValue, HasAlternateValueFlag, AlternateValue, FormulaResultValue), computed expenses
    // (JustAnIntendedResult, IsExecutionErrors, IsDoubleResult, DoubleResult, DecimalResult) and
    // alerts (OriginalValue, ShouldAlert, GetText).

    public bool HasValue() => IsNumber();

    public bool HasAlternateValueFlag() => IsDouble();

    public double AlternateValue() => GetDouble();

    public decimal FormulaResultValue() => GetDecimal();

    public bool JustAnIntendedResult() => IsNumber();

    /// <summary>
    /// A number no amount can hold: NaN or an infinity (a division by zero gives one).
    /// </summary>
    public bool IsExecutionErrors()
    {
        return kind == ValueKind.Double && (double.IsNaN((double)value) || double.IsInfinity((double)value));
    }

    public bool IsDoubleResult() => IsDouble();

    public double DoubleResult() => GetDouble();

    public decimal DecimalResult() => GetDecimal();

    /// <summary>
    /// An alert condition is usable only when it gives true or false.
    /// </summary>
    public bool OriginalValue => IsBool();

    public bool ShouldAlert => IsBool() && GetBool();

    public string GetText() => ToString();

    // The readings of the formula runtime's built-ins (Context): a value holding a runtime object
    // is extended, every other value is built in; casts hand a failing value to the given action.

    /// <summary>
    /// A .NET value the runtime hands to a formula: a delegate becomes a runtime function
    /// (DelegateWrapper), anything else is wrapped as FromObject wraps it.
    /// </summary>
    public static FormulaValue Create(Context context, object value) => value is Delegate function && context != null ? new DelegateWrapper(context, function) : FromObject(value);

    public bool IsExtended() => value is FormulaExpression;

    public bool IsProperty() => IsExtended();

    public bool IsBuiltIn() => !IsExtended();

    public bool IsEmpty() => IsUndefined();

    public FormulaExpression AsExtended() => (FormulaExpression)value;

    public FormulaExpression ToExpression() => AsExtended();

    public string AsString() => GetString();

    public double AsDouble() => GetDouble();

    public decimal AsDecimal() => GetDecimal();

    public bool AsBoolean() => GetBool();

    public bool Is<T>() where T : class => value is T;

    public T GetProperty<T>() where T : class => value as T;

    /// <summary>
    /// The held object as T; otherwise the action (when given) is called with this value, and null
    /// comes back if it returns.
    /// </summary>
    public T TryCast<T>(Action<FormulaValue> fail = null) where T : class
    {
        if (value is T result)
        {
            return result;
        }
        fail?.Invoke(this);
        return null;
    }

    public T As<T>(Action<FormulaValue> fail = null) where T : class => TryCast<T>(fail);

    public T Cast<T>(Action<FormulaValue> fail) where T : class => TryCast<T>(fail);

    public T CastOrFail<T>(Action<FormulaValue> fail) where T : class => TryCast<T>(fail);
}
