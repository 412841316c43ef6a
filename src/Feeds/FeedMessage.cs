/// <summary>
/// A command for the feed engine, queued by event handlers and applied by the engine's command
/// timer: what to update and, for ticker and group commands, which one.
/// </summary>
public sealed class FeedMessage
{
    private readonly DataFeedUpdateKind _kind;
    private readonly object _data;

    private FeedMessage(DataFeedUpdateKind kind, object data)
    {
        _kind = kind;
        _data = data;
    }

    public DataFeedUpdateKind GetKind() => _kind;

    /// <summary>
    /// The ticker key of UpdateTickerData, the group key number of the group commands, else null.
    /// </summary>
    public object GetData() => _data;

    public static FeedMessage UpdateDataFeeds() => new FeedMessage(DataFeedUpdateKind.UpdateDataFeeds, null);

    public static FeedMessage UpdateTickers() => new FeedMessage(DataFeedUpdateKind.UpdateTickers, null);

    public static FeedMessage UpdateTickerData(PortfolioManager.Core.TickerKey tickerKey) => new FeedMessage(DataFeedUpdateKind.UpdateTickerData, tickerKey);

    public static FeedMessage UpdateDataRequirements() => new FeedMessage(DataFeedUpdateKind.UpdateDataRequirements, null);

    public static FeedMessage UpdateDataFeedInstancePool(DataFeedGroupKey groupKey) => new FeedMessage(DataFeedUpdateKind.UpdateDataFeedInstancePool, groupKey.Key);

    public static FeedMessage RunDataFeed(DataFeedGroupKey groupKey) => new FeedMessage(DataFeedUpdateKind.RunDataFeed, groupKey.Key);

    public static FeedMessage EnableDataFeed(DataFeedGroupKey groupKey) => new FeedMessage(DataFeedUpdateKind.EnableDataFeed, groupKey.Key);
}
