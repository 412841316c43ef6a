/*
 * Mutable expression node holding a parent, children, FormulaValue entries and resolved and
 * enabled flags.
 */
using System.Collections.Generic;

internal sealed class ParseNode : FieldExpression
{
	public FieldExpression Parent;
	public IReadOnlyList<FieldExpression> Children;
	public bool IsResolved;
	public FormulaValue[] Entries;
	public bool IsEnabled = true;
}
