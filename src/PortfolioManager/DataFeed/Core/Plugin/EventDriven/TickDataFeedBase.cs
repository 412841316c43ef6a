/*
 * Lets tick feed subclasses publish quote snapshots as events. OnTickQuotesReceived wraps the
 * ticker key and snapshots in TickQuotesEventArgs and raises TickQuotesReceived to its
 * subscribers.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.DataFeed.Core.Plugin.EventDriven
{
    public abstract class TickDataFeedBase : IntradayDataFeedBase
    {
        public delegate void TickQuotesHandler(object sender, TickQuotesEventArgs e);

        public event TickQuotesHandler TickQuotesReceived;

        public static ExactDataFeedType ExactDataFeedType => ExactDataFeedType.Tick;


        protected void OnTickQuotesReceived(PortfolioManager.Core.TickerKey tickerKey, IQuoteSnapshot[] tickQuotes)
        {
            // Copying the delegate first keeps the check and the invoke on the same subscriber
            // list; without subscribers the ticks are discarded.
            var handler = TickQuotesReceived;
            if (handler != null)
            {
                var args = new TickQuotesEventArgs(tickerKey, tickQuotes);
                handler.Invoke(this, args);
            }
        }
    }
}
