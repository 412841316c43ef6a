/*
 * Switch leaf with a subject, sequences of branches and labels, and a fallback leaf.
 */
using System.Collections.Generic;

internal sealed class SwitchNode : ExpressionLeaf {
    public ExpressionLeaf Subject;
    public IEnumerable<ExpressionLeaf> Branches;
    public IEnumerable<PairExpression> Labels;
    public ExpressionLeaf Fallback;
}
