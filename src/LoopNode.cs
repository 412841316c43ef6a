/// <summary>
/// Leaf node holding a loop condition expression and a body leaf.
/// </summary>
internal sealed class LoopNode : ExpressionLeaf {
    public FieldExpression Condition;
    public ExpressionLeaf Body;
}
