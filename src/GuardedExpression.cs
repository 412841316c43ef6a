/// <summary>
/// Leaf node that wraps an expression with a component, a condition and a negation flag.
/// </summary>
internal sealed class GuardedExpression : ExpressionLeaf
{
    public ComponentBase Component;
    public FieldExpression Condition;
    public ExpressionLeaf Expression;
    public bool IsNegated;
}
