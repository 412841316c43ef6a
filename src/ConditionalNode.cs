/// <summary>
/// Leaf node pairing a condition expression with the leaf that serves as its consequence.
/// </summary>
internal sealed class ConditionalNode : ExpressionLeaf {
    public FieldExpression Condition;
    public ExpressionLeaf Consequence;
}
