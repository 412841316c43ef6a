/*
 * Leaf node that wraps a single NamedItem as its inner content.
 */
using PortfolioManager.Util;

internal sealed class GroupedNode : ExpressionLeaf {
    public NamedItem Inner;
}
