/*
 * Leaf node listing option items under a text label.
 */
using System.Collections.Generic;

public sealed class OptionListNode : ExpressionLeaf {
	public IReadOnlyList<OptionItem> Items;
	public string Label;
}
