using System;

/// <summary>
/// Typed value holding a native-width signed pointer (type code IntPtr).
/// </summary>
internal sealed class IntPtrValue : TypedValue
{
    private IntPtr _pointer;

    public IntPtrValue()
        : base(ValueTypeCode.IntPtr)
    {
    }

    public IntPtr GetPointer()
    {
        return _pointer;
    }

    public IntPtr GetIntPtrValue()
    {
        return _pointer;
    }

    public void SetPointer(IntPtr pointer)
    {
        _pointer = pointer;
    }

    public override object GetValue()
    {
        return GetPointer();
    }

    /// <summary>
    /// In a 32-bit process a number beyond the int range throws OverflowException.
    /// </summary>
    public override void SetValue(object value)
    {
        SetPointer(new IntPtr(TypedValueConversion.ToInt64(value)));
    }

    public override TypedValue Combine(TypedValue other)
    {
        SetValueType(other.GetValueType());
        SetValue(TypedValueConversion.GetNumber(other));
        return this;
    }

    public override TypedValue Clone()
    {
        var clone = new IntPtrValue();
        clone.SetPointer(_pointer);
        clone.SetValueType(GetValueType());
        return clone;
    }
}
