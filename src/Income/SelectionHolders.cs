// Named stand-ins for the anonymous types the income and currency editors pass to SetProperty: each wraps the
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

/// <summary>
/// Holder for the market selection of the income wizard's first page.
/// </summary>
internal sealed class MarketObjectWrapper<T>
{
    public MarketObjectWrapper(T value) { SelectedMarketObject = value; }

    public T SelectedMarketObject { get; }
}

/// <summary>
/// Holder for the conversion map selection of the currency conversion maps presenter.
/// </summary>
internal sealed class CurrencyMapHolder<T>
{
    public CurrencyMapHolder(T value) { SelectedCurrencyConversionMapObject = value; }

    public T SelectedCurrencyConversionMapObject { get; }
}

/// <summary>
/// Holder for the content template of the find-missing-dividends presenter.
/// </summary>
internal sealed class ContentTemplateWrapper<T>
{
    public ContentTemplateWrapper(T value) { ContentControlTemplateType = value; }

    public T ContentControlTemplateType { get; }
}
