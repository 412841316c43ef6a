/*
 * Field expression that holds a read-only list of binary nodes.
 */
using System.Collections.Generic;

internal sealed class SequenceExpression : FieldExpression
{
    public IReadOnlyList<BinaryNode> Items;
}
