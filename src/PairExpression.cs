/// <summary>
/// Leaf node that pairs a named item with a list of argument expressions.
/// </summary>
internal sealed class PairExpression : ExpressionLeaf
{
    public NamedItem Name;
    public ExpressionList Arguments;
}
