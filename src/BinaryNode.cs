/// <summary>
/// Expression node pairing a left operand with a right-hand expression through an operator source.
/// </summary>
internal sealed class BinaryNode : FieldExpression {
    public Operand Left;
    public INamedSource Operator;
    public FieldExpression Right;
}
