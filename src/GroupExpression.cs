/*
 * Leaf node that groups a read-only list of clause expressions under one key field expression.
 */
using System.Collections.Generic;

internal sealed class GroupExpression : ExpressionLeaf
{
    public FieldExpression Key;
    public IReadOnlyList<ClauseExpression> Clauses;
}
