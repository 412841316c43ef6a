/// <summary>
/// Leaf node that wraps a single inner field expression.
/// </summary>
internal sealed class WrappedExpression : ExpressionLeaf
{
    public FieldExpression Inner;
}
