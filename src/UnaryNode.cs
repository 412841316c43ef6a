/// <summary>
/// Leaf node holding a single operand expression.
/// </summary>
internal sealed class UnaryNode : ExpressionLeaf {
    public FieldExpression Operand;
}
