namespace PortfolioManager.DataFeed.Core.Engine.Module
{
    /// <summary>
    /// The mode that the data feed engine can run in.
    /// </summary>
    public enum DataFeedEngineModeType
    {
        /// <summary>
        /// Smart is one of the two engine modes; Normal is the other.
        /// </summary>
        Smart,

        Normal
    }
}
