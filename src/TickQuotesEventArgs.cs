/*
 * Event data that pairs a ticker key with an array of quote snapshots, both stored as passed, so
 * every handler receives the same array.
 */
using System;
using PortfolioManager.Core;

public sealed class TickQuotesEventArgs : EventArgs {
   private readonly TickerKey m_TickerKey;
   private readonly IQuoteSnapshot[] m_TickQuotes;

   public TickQuotesEventArgs( TickerKey tickerKey, IQuoteSnapshot[] tickQuotes ) {
      m_TickerKey = tickerKey;
      m_TickQuotes = tickQuotes;
   }

   public TickerKey GetTickerKey() {
      return m_TickerKey;
   }

   public IQuoteSnapshot[] TickQuotes {
      get {
         return m_TickQuotes;
      }
   }
}
