/*
 * Collects the distinct market and ticker identifiers referenced by a set of trades.
 */
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;

public static class TradeIdentifiers {
    public static IEnumerable<MarketIdentifier> GetDistinctMarkets(IEnumerable<TradeBase> tradeGroups) {
        // Evaluated lazily with default equality, so trades on markets A, B, A yield A and B.
        return tradeGroups.Select(o => o.MarketIdentifier).Distinct();
    }
    public static IEnumerable<TickerIdentifier> GetDistinctTickers(IEnumerable<TradeBase> tradeGroups) {
        return tradeGroups.Select(o => o.TickerIdentifier).Distinct();
    }

}
