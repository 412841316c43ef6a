/// <summary>
/// Guarded expression; IsNegated inverts the condition.
/// </summary>
internal sealed class ConditionalExpression2 : ExpressionLeaf
{
    public ComponentBase Component;
    public FieldExpression Condition;
    public ExpressionLeaf Expression;
    public bool IsNegated;
}
