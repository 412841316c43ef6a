using System;

/// <summary>
/// Typed value holding a native-width signed pointer (type code IntPtr).
/// </summary>
internal sealed class IntPtrValue : NumberValue<IntPtr>
{
    public IntPtrValue()
        : base(ValueTypeCode.IntPtr)
    {
    }

    public IntPtr GetPointer()
    {
        return GetNumber();
    }

    public IntPtr GetIntPtrValue()
    {
        return GetNumber();
    }

    /// <summary>
    /// In a 32-bit process a number beyond the int range throws OverflowException.
    /// </summary>
    protected override IntPtr ConvertValue(object value)
    {
        return new IntPtr(TypedValueConversion.ToInt64(value));
    }

    protected override NumberValue<IntPtr> CreateEmpty()
    {
        return new IntPtrValue();
    }
}
