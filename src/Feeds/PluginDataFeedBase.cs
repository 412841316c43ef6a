namespace PortfolioManager.DataFeed.Core.Plugin.Standard
{
    /// <summary>
    /// Base of the polled feeds that fetch historical data (end-of-day quotes, dividend history,
    /// ticker information); the intraday feeds derive from IntradayFeedBase instead.
    /// </summary>
    public abstract class PluginDataFeedBase : DataFeedBase
    {
        public static DataFeedDataType DataFeedDataType => DataFeedDataType.Historical;
    }
}
