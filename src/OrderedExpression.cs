/// <summary>
/// Leaf node that pairs an expression with a field expression giving its order.
/// </summary>
internal sealed class OrderedExpression : ExpressionLeaf
{
    public ExpressionLeaf Expression;
    public FieldExpression Order;
}
