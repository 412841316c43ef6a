/*
 * Node that pairs one condition field expression with an ordered, read-only list of body leaves.
 */
using System.Collections.Generic;

internal sealed class ClauseExpression : ComponentBase
{
    public FieldExpression Condition;
    public IReadOnlyList<ExpressionLeaf> Body;
}
