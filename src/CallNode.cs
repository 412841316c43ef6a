/*
 * Expression node for a call, holding a callee expression and an ordered list of argument
 * expressions.
 */
using System.Collections.Generic;

internal sealed class CallNode : FieldExpression {
    public FieldExpression Callee;
    public IReadOnlyList<FieldExpression> Arguments;
}
