/// <summary>
/// The key types the windows and presenters pass as the last argument of SetProperty: each stands
/// for one property (as the compiler's anonymous type <c>new { Property }</c> would), and the
/// property-change notifier caches that property's name under the key's type, so every property
/// that raises its change through a key has a key type of its own. Each carries the value it was
/// made with.
/// </summary>

/// <summary>Key of the selected market.</summary>
public sealed class MarketObjectWrapper<T>
{
    public MarketObjectWrapper(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected trading note.</summary>
public sealed class SelectedTradingNoteHolder<T>
{
    public SelectedTradingNoteHolder(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the output field formulas.</summary>
public sealed class FormulaOutputHolder<T>
{
    public FormulaOutputHolder(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the enum members offered.</summary>
public sealed class PropertyValueGetter<T>
{
    public PropertyValueGetter(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the currency pair tickers.</summary>
public sealed class CurrencyPairTickersHolder<T>
{
    public CurrencyPairTickersHolder(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the data feed settings.</summary>
public sealed class SettingsWrapper<T>
{
    public SettingsWrapper(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected symbol.</summary>
public sealed class PropertyChangeInfo<T>
{
    public PropertyChangeInfo(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected data feed plug-in.</summary>
public sealed class DataFeedPluginHolder<T>
{
    public DataFeedPluginHolder(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the watch list.</summary>
public sealed class WatchListItem<T>
{
    public WatchListItem(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the hide-errors flag.</summary>
public sealed class ValueHolder<T>
{
    public ValueHolder(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected trading-hours template.</summary>
public sealed class ValueHolder32<T>
{
    public ValueHolder32(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected trade group unions.</summary>
public sealed class TradeGroupUnionListAccessor<T>
{
    public TradeGroupUnionListAccessor(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected trade groups.</summary>
public sealed class TradeGroupSelection<T>
{
    public TradeGroupSelection(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected time zone.</summary>
public sealed class TimeZoneHolder<T>
{
    public TimeZoneHolder(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected tick quote.</summary>
public sealed class TickQuoteWrapper<T>
{
    public TickQuoteWrapper(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected realtime quote.</summary>
public sealed class SelectedRealtimeQuoteBox<T>
{
    public SelectedRealtimeQuoteBox(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected end-of-day quote.</summary>
public sealed class SelectedQuote<T>
{
    public SelectedQuote(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected trading-hours period.</summary>
public sealed class SelectedPeriodBox<T>
{
    public SelectedPeriodBox(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected instrument type.</summary>
public sealed class SelectedInstrumentHolder<T>
{
    public SelectedInstrumentHolder(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the futures tickers.</summary>
public sealed class ReferenceBox<T>
{
    public ReferenceBox(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected ticker.</summary>
public sealed class PreviousValue<T>
{
    public PreviousValue(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected custom grid.</summary>
public sealed class GridObjectHolder<T>
{
    public GridObjectHolder(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected currency conversion map.</summary>
public sealed class CurrencyMapHolder<T>
{
    public CurrencyMapHolder(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the content template type.</summary>
public sealed class ContentTemplateWrapper<T>
{
    public ContentTemplateWrapper(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

/// <summary>Key of the selected watch list.</summary>
public sealed class PropertyChangeRule<T>
{
    public PropertyChangeRule(T value)
    {
        Value = value;
    }

    public T Value { get; }
}
