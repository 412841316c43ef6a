/*
 * Base for feeds that supply a summary per symbol. GetTickerInfoData returns an Optional, so a
 * subclass can report that it has no data for a symbol.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.DataFeed.Core.Plugin.Standard
{
    public abstract class TickerInfoDataDataFeedBase : PluginDataFeedBase
    {
        public abstract Optional<ITickerSummary> GetTickerInfoData(SymbolBase tickerInfo);

        public static ExactDataFeedType ExactDataFeedType => ExactDataFeedType.TickerInfoData;
    }
}
