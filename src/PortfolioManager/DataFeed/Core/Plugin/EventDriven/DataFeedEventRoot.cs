namespace PortfolioManager.DataFeed.Core.Plugin.EventDriven
{
    /// <summary>
    /// Base of the event-driven feeds that push historical data (end-of-day quotes); the
    /// event-driven intraday feeds derive from IntradayDataFeedBase instead.
    /// </summary>
    public abstract class DataFeedEventRoot : DataFeedInstance
    {
        public static DataFeedDataType DataFeedDataType => DataFeedDataType.Historical;

        /// <summary>
        /// Prepares the feed to push its data; the feed manager calls it again to re-run it.
        /// </summary>
        public abstract void Initialize();
    }
}
