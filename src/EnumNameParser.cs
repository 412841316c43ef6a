/// <summary>
/// Holds a LookupKind Code and two FieldExpression operands, Left and Right.
/// </summary>
internal sealed class EnumNameParser : FieldExpression
{
    public LookupKind Code;
    public FieldExpression Left;
    public FieldExpression Right;
}
