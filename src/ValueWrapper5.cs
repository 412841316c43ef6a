/// <summary>
/// Leaf node wrapping a single NamedItem.
/// </summary>
internal sealed class ValueWrapper5 : ExpressionLeaf {
    public NamedItem Wrapped;
}
