/*
 * Base for pull-style end-of-day feeds: a subclass implements GetQuotes to return quotes for a
 * symbol between begin and end, given an optional last quote.
 */
using System;

using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.DataFeed.Core.Plugin.Standard
{
    public abstract class EndOfDayDataFeedBase : PluginDataFeedBase
    {
        public abstract IEndOfDayQuote[] GetQuotes(SymbolBase tickerInfo, Optional<IEndOfDayQuote> lastQuote, DateTime begin, DateTime end);

        public static ExactDataFeedType ExactDataFeedType => ExactDataFeedType.EndOfDay;
    }
}
