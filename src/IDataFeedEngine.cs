/*
 * Exposes thread-safe concurrent collections, namely tick data keyed by ticker and queues of
 * pending price queries and feed events, plus a message history and handlers for quote, trade and
 * status events.
 */
using System.Collections.Concurrent;
using PortfolioManager.Core;

public interface IDataFeedEngine {
	ConcurrentDictionary<TickerKey, PortfolioContext> GetTickData();
	ConcurrentQueue<PriceQuery> GetPendingUpdates();
	ConcurrentQueue<FeedMessage> GetPendingEvents();
	RecentItemsHistory DataFeedEngineMessages { get; }
	void OnQuotesReceived(object sender, TradeGroupQuotesEventArgs e);
	void OnTradeReceived(object sender, RealtimeQuotesEventArgs e);
	void OnStatusReceived(object sender, TickQuotesEventArgs e);
}
