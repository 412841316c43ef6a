namespace PortfolioManager.DataFeed.Core.Plugin
{
    /// <summary>
    /// The data feed's supported data type.
    /// </summary>
    public enum DataFeedDataType
    {
        /// <summary>
        /// Historical data. 
        /// </summary>
        Historical,
        /// <summary>
        /// Intraday or Live data:
        /// This includes the Tick and Realtime data.
        /// </summary>
        Intraday
    }
}
