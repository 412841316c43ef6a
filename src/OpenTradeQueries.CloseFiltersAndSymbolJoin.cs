/*
 * Builds LINQ predicates and queries over XPO-persisted trade objects. Three helpers each take an
 * existing predicate on close trade quantities and return it combined through
 * ExpressionExtensions.And with one more condition, so callers can chain them.
 * JoinOpenTradesWithSymbols queries open trades in the given unit of work. When a symbol filter is
 * given, it joins trades to symbols, moves both filters onto the joined pair and projects back to
 * the trades.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Linq;
using System.Linq.Expressions;

public sealed partial class OpenTradeQueries : DataSourceBase
{
    /// <summary>
    /// Appends a condition on the open quantity's TargetType: other than None when nonZeroTarget
    /// is true, otherwise None.
    /// </summary>
    private static Expression<Func<CloseTradeQuantityObject, bool>> FilterNonZeroTargetType(Expression<Func<CloseTradeQuantityObject, bool>> predicate, bool nonZeroTarget)
    {
        if (nonZeroTarget)
        {
            return ExpressionExtensions.And(predicate, x => x.OpenTradeQuantityObject.TargetType != InitialStopLossOrTargetType.None);
        }

        return ExpressionExtensions.And(predicate, x => x.OpenTradeQuantityObject.TargetType == InitialStopLossOrTargetType.None);
    }

    private static Expression<Func<CloseTradeQuantityObject, bool>> FilterByPositionType(Expression<Func<CloseTradeQuantityObject, bool>> predicate, PositionType positionType)
    {
        return ExpressionExtensions.And(predicate, x => x.OpenTradeQuantityObject.OpenTradeBaseObject.PositionType == positionType);
    }

    private static Expression<Func<CloseTradeQuantityObject, bool>> FilterByTickerKey(Expression<Func<CloseTradeQuantityObject, bool>> predicate, TickerKey key)
    {
        // Compares by the ticker's Oid alone; no other member of key is used.
        return ExpressionExtensions.And(predicate, x => x.CloseTradeBaseObject.TickerBaseObject.Oid == key.Oid);
    }

    private static IQueryable<OpenTradeBaseObject> JoinOpenTradesWithSymbols(UnitOfWork unitOfWork, bool inTransaction, Expression<Func<OpenTradeBaseObject, bool>> tradeFilter, Expression<Func<SymbolObject, bool>> symbolFilter)
    {
        XPQuery<OpenTradeBaseObject> trades = new XPQuery<OpenTradeBaseObject>(unitOfWork, inTransaction);
        // Without a symbol filter no join is made, so trades that have no matching symbol stay in
        // the result.
        if (symbolFilter != null)
        {
            // Rewrites tradeFilter so that its parameter becomes joined.OpenTrade, letting the
            // same condition run on the joined rows.
            Expression<Func<JoinedTradeSymbol, bool>> tradePredicate = ExpressionExtensions.ReplaceParameterWithExpression<
                Func<OpenTradeBaseObject, bool>,
                Func<JoinedTradeSymbol, bool>,
                Func<JoinedTradeSymbol, OpenTradeBaseObject>>(
                tradeFilter,
                tradeFilter.Parameters[0],
                joined => joined.OpenTrade);

            // Same rewrite for the symbol filter, pointing its parameter at joined.Symbol.
            Expression<Func<JoinedTradeSymbol, bool>> symbolPredicate = ExpressionExtensions.ReplaceParameterWithExpression<
                Func<SymbolObject, bool>,
                Func<JoinedTradeSymbol, bool>,
                Func<JoinedTradeSymbol, SymbolObject>>(
                symbolFilter,
                symbolFilter.Parameters[0],
                joined => joined.Symbol);

            XPQuery<SymbolObject> symbols = new XPQuery<SymbolObject>(unitOfWork, inTransaction);

            // Inner join on an anonymous key whose member names must match: the ticker's Symbol
            // against TickerSymbol, plus MarketObject. A trade with no matching symbol is dropped.
            // If two SymbolObjects share one symbol and market, the trade comes back twice.
            return trades
                .Join(symbols,
                    trade => new { trade.TickerBaseObject.Symbol, trade.TickerBaseObject.MarketObject },
                    symbol => new { Symbol = symbol.TickerSymbol, symbol.MarketObject },
                    (trade, symbol) => new JoinedTradeSymbol { OpenTrade = trade, Symbol = symbol })
                .Where(ExpressionExtensions.And(tradePredicate, symbolPredicate))
                .Select(joined => joined.OpenTrade);
        }

        // Without a join, tradeFilter is applied as passed.
        return trades.Where(tradeFilter);
    }
}
