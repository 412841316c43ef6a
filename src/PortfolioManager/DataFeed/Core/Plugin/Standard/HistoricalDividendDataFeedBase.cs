/*
 * Base for historical dividend feeds: a subclass implements GetDividends to return a symbol's
 * dividends between begin and end, given an optional last dividend.
 */
using System;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.DataFeed.Core.Plugin.Standard
{
    public abstract class HistoricalDividendDataFeedBase : PluginDataFeedBase
    {
        public abstract IHistoricalDividend[] GetDividends(SymbolBase tickerInfo, Optional<IHistoricalDividend> lastDividend, DateTime begin, DateTime end);

        public static ExactDataFeedType ExactDataFeedType => ExactDataFeedType.HistoricalDividend;
    }
}
