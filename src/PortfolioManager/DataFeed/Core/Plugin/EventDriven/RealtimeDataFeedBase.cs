/*
 * Lets realtime feed subclasses publish quotes as events. OnRealtimeQuotesReceived wraps the
 * ticker key and quotes in RealtimeQuotesEventArgs and passes them to each RealtimeQuotesReceived
 * subscriber, with this feed as sender.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.DataFeed.Core.Plugin.EventDriven
{
    public abstract class RealtimeDataFeedBase : IntradayDataFeedBase
    {
        public delegate void RealtimeQuotesHandler(object sender, RealtimeQuotesEventArgs e);

        public event RealtimeQuotesHandler RealtimeQuotesReceived;

        public static ExactDataFeedType ExactDataFeedType => ExactDataFeedType.Realtime;


        protected void OnRealtimeQuotesReceived(PortfolioManager.Core.TickerKey tickerKey, IRealtimeQuote[] realtimeQuotes)
        {
            // The local copy means a subscriber removed between the check and the call cannot lead
            // to a null invoke; nothing is raised when nobody subscribes.
            var handler = RealtimeQuotesReceived;
            if (handler != null)
            {
                var args = new RealtimeQuotesEventArgs(tickerKey, realtimeQuotes);
                handler.Invoke(this, args);
            }
        }
    }
}
