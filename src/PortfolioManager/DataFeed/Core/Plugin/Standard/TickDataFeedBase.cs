/*
 * Base for pull-style tick feeds built on IntradayFeedBase. GetTicks returns a symbol's quote
 * snapshots for a begin-to-end range, given an optional last tick.
 */
using System;

using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.DataFeed.Core.Plugin.Standard
{
    public abstract class TickDataFeedBase : IntradayFeedBase
    {
        public abstract IQuoteSnapshot[] GetTicks(SymbolBase tickerInfo, Optional<IQuoteSnapshot> lastTick, DateTime begin, DateTime end);

        public static ExactDataFeedType ExactDataFeedType => ExactDataFeedType.Tick;
    }
}
