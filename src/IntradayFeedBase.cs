using PortfolioManager.DatabaseModel;
using PortfolioManager.DataFeed.Core.Plugin;

public abstract class IntradayFeedBase : DataFeedBase
{
    public static DataFeedDataType DataFeedDataType
    {
        get
        {
            return DataFeedDataType.Intraday;
        }
    }
}
