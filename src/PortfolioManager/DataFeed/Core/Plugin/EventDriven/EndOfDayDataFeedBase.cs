/*
 * Lets end-of-day feed subclasses publish quotes as events. A subclass calls
 * OnEndOfDayQuotesReceived with a ticker key and a quote array, which are wrapped in
 * TradeGroupQuotesEventArgs and passed to each EndOfDayQuotesReceived subscriber.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.DataFeed.Core.Plugin.EventDriven
{
    public abstract class EndOfDayDataFeedBase : DataFeedEventRoot
    {
        public delegate void EndOfDayQuotesHandler(object sender, TradeGroupQuotesEventArgs e);

        public event EndOfDayQuotesHandler EndOfDayQuotesReceived;

        public static ExactDataFeedType ExactDataFeedType => ExactDataFeedType.EndOfDay;


        protected void OnEndOfDayQuotesReceived(PortfolioManager.Core.TickerKey tickerKey, IEndOfDayQuote[] endOfDayQuotes)
        {
            // Reading the event into a local first keeps the null check and the invoke on the same
            // delegate; with no subscribers the quotes are dropped.
            var handler = EndOfDayQuotesReceived;
            if (handler != null)
            {
                var args = new TradeGroupQuotesEventArgs(tickerKey, endOfDayQuotes);
                handler.Invoke(this, args);
            }
        }
    }
}
