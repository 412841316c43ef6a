/// <summary>
/// Base of the typed values that hold one primitive number (or bool, char, pointer). Each holder
/// says how another value converts into its type; Combine takes any holder of a number.
/// </summary>
internal abstract class NumberValue<T> : TypedValue
{
    private T _number;

    protected NumberValue(int typeCode)
        : base(typeCode)
    {
    }

    public T GetNumber()
    {
        return _number;
    }

    public void SetNumber(T number)
    {
        _number = number;
    }

    public override object GetValue()
    {
        return GetNumber();
    }

    public override void SetValue(object value)
    {
        SetNumber(ConvertValue(value));
    }

    /// <summary>
    /// The value type is copied from other first; a code that holds no number throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public override TypedValue Combine(TypedValue other)
    {
        SetValueType(other.GetValueType());
        SetValue(TypedValueConversion.GetNumber(other));
        return this;
    }

    public override TypedValue Clone()
    {
        var clone = CreateEmpty();
        clone.SetNumber(_number);
        clone.SetValueType(GetValueType());
        return clone;
    }

    protected abstract T ConvertValue(object value);

    protected abstract NumberValue<T> CreateEmpty();
}
