/*
 * Expression node that groups a read-only, ordered list of child expressions.
 */
using System.Collections.Generic;

internal sealed class CompositeNode : FieldExpression {
    public IReadOnlyList<FieldExpression> Children;
}
