/*
 * Field expression that holds a mutable list of item field expressions.
 */
using System.Collections.Generic;

internal sealed class ListExpression : FieldExpression
{
    public IList<FieldExpression> Items;
}
