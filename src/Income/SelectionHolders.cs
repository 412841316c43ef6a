// Named stand-ins for the anonymous types the income payout editor passes to SetProperty: each wraps the
// previous selection under the name of the property it reports, and only its type is used (as the
// property-name cache key), so each property has its own holder.

/// <summary>
/// Holder for the payout selection of the income payout editor.
/// </summary>
internal sealed class PropertyHistoryTracker<T>
{
    public PropertyHistoryTracker(T value) { SelectedPayoutObject = value; }

    public T SelectedPayoutObject { get; }
}

/// <summary>
/// Holder for the reinvestment trade selection of the income payout editor.
/// </summary>
internal sealed class SelectedObjectHolder<T>
{
    public SelectedObjectHolder(T value) { SelectedOpenTradeBaseObject = value; }

    public T SelectedOpenTradeBaseObject { get; }
}
