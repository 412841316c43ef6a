/// <summary>
/// Parameterless constructors of the typed value holders whose other constructors chain to them.
/// </summary>
internal sealed partial class IntValueBox
{
    public IntValueBox()
        : base(ValueTypeCode.IntValueBox)
    {
    }
}

internal sealed partial class EnumValueWrapper
{
    private EnumValueWrapper()
        : base(ValueTypeCode.Enum)
    {
    }
}
