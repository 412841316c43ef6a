/*
 * Base for pull-style realtime feeds built on IntradayFeedBase. GetQuotes returns a symbol's
 * quotes for a begin-to-end range, given an optional last quote.
 */
using System;

using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.DataFeed.Core.Plugin.Standard
{
    public abstract class RealtimeDataFeedBase : IntradayFeedBase
    {
        public abstract IRealtimeQuote[] GetQuotes(SymbolBase tickerInfo, Optional<IRealtimeQuote> lastQuote, DateTime begin, DateTime end);

        public static ExactDataFeedType ExactDataFeedType => ExactDataFeedType.Realtime;
    }
}
