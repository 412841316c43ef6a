/*
 * Builds a user's open trades from the items of a filter source and returns them as one sequence.
 * Each item narrows one of five predicates: open trades, close-trade quantities, trade groups,
 * trade group unions or watch-list symbols. After the loop, the union filter is folded into the
 * trade-group filter, which is then folded into the open-trade predicate. Two queries follow, one
 * from the open-trade predicate and one from the close-trade predicate, each also given the
 * watch-list predicate. Their results are concatenated and repeated Oids are dropped.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

public sealed partial class OpenTradeQueries : DataSourceBase
{
	static IEnumerable<OpenTradeBaseObject> GetOpenTrades2(UnitOfWork uow, bool isLightDb, UserObject userObject, IFilterSource tradeQuery)
	{
		// Starting condition: only this user's trades that are neither pending nor income pending.
		Expression<Func<OpenTradeBaseObject, bool>> where = t => t.UserObject.Oid == userObject.Oid && t.IsPending == false && t.IsIncomePending == false;
		// On the close side, only quantities whose close trade belongs to the user and isn't
		// pending are kept.
		Expression<Func<CloseTradeQuantityObject, bool>> whereCloseTrade = t => t.CloseTradeBaseObject.UserObject.Oid == userObject.Oid && t.CloseTradeBaseObject.IsPending == false;
		// A null predicate means no item of that kind has been seen yet; the helpers below start a
		// new predicate from null.
		Expression<Func<TradeGroupObject, bool>> whereTradeGroup = null;
		Expression<Func<TradeGroupUnionObject, bool>> whereTradeGroupUnion = null;
		Expression<Func<SymbolObject, bool>> whereWatchList = null;

		// Items of the same kind are joined with And, not Or, so each further item narrows the
		// result.
		foreach (var n in tradeQuery.GetItems())
		{
			switch (n.GetKind())
			{
				case TradeFilterCriteria.FilterKind.WatchList:
					whereWatchList = FilterSymbolsByWatchList(whereWatchList, n.GetWatchListId());
					break;
				case TradeFilterCriteria.FilterKind.TradeGroup:
					whereTradeGroup = FilterByTradeGroup(whereTradeGroup, n.GetTradeGroupId());
					break;
				case TradeFilterCriteria.FilterKind.TradeGroupUnion:
					whereTradeGroupUnion = FilterByTradeGroupUnion(whereTradeGroupUnion, n.GetTradeGroupUnionId());
					break;
				case TradeFilterCriteria.FilterKind.Position:
					where = FilterOpenTradesByPositionType(where, n.PositionType);
					break;
				case TradeFilterCriteria.FilterKind.Instrument:
					where = FilterOpenTradesByInstrumentType(where, n.InstrumentType);
					break;
				case TradeFilterCriteria.FilterKind.StopLoss:
					where = FilterOpenTradesByInitialStopLossSet(where, n.IsStopLoss());
					break;
				case TradeFilterCriteria.FilterKind.Target:
					where = FilterOpenTradesByTargetTypeSet(where, n.IsStopLoss());
					break;
				case TradeFilterCriteria.FilterKind.Ticker:
					where = FilterOpenTradesByTicker(where, n.GetTicker());
					// A ticker item narrows both the open-trade and close-trade predicates.
					whereCloseTrade = FilterByTickerKey(whereCloseTrade, n.GetTicker());
					break;
				case TradeFilterCriteria.FilterKind.DataRange:
					// When the range isn't enabled, the item adds no condition.
					var isCustom = n.GetDataRange().IsEnabled(true);

					if (isCustom)
					{
						// An open trade passes if it opened by endDate and was either not sold or
						// had a closing after startDate. For example, a trade opened on day 1 and
						// sold on day 60 passes a day 30–40 range, because day 60 > day 30.
						var startDate = n.GetDataRange().StartDate;
						var endDate = n.GetDataRange().EndDate;

						where = where.And(o => o.TransactionDateTime <= endDate
							&& (o.CurrentOpenTradeQuantityObject.SoldStatus != OpenTradeSoldStatus.Sold || o.OpenTradeQuantityObjects.Any(m => m.CloseTradeQuantityObjects.Any(k => k.CloseTradeBaseObject.TransactionDateTime > startDate))));

						// Close-side quantities pass only if their close trade falls inside the
						// range, with both ends included.
						whereCloseTrade = whereCloseTrade.And(o => o.CloseTradeBaseObject.TransactionDateTime >= startDate && o.CloseTradeBaseObject.TransactionDateTime <= endDate);
					}
					break;
				// TradeStatus items are accepted but add no condition here.
				case TradeFilterCriteria.FilterKind.TradeStatus:
					break;
				default:
					// Any other kind ends the call with an exception.
					throw new InvalidEnumException(n.GetKind(), $"{nameof(GetOpenTrades2)} {nameof(tradeQuery)}");
			}
		}

		// Unions must be merged first, because the union condition only reaches open trades
		// through the trade-group filter.
		whereTradeGroup = CombineTradeGroupFilters(whereTradeGroup, whereTradeGroupUnion);

		where = AndWithTradeGroupFilter(where, whereTradeGroup);

		var openTrades = JoinOpenTradesWithSymbols(uow, isLightDb, where, whereWatchList);

		var closeTrades = BuildOpenTradeQuery(uow, isLightDb, whereCloseTrade, whereWatchList);

		// DistinctBy keeps the first item for each Oid, so a trade that both queries return comes
		// from the open-trade query.
		return openTrades.Concat(closeTrades).DistinctBy(o => o.Oid);
	}

	/// <summary>
	/// Starts the watch-list predicate from the equality test when none exists, or joins it to the
	/// existing one with And.
	/// </summary>
	static Expression<Func<SymbolObject, bool>> FilterSymbolsByWatchList(Expression<Func<SymbolObject, bool>> funcWhereWatchList, TypeSafeObjectID<WatchListObject> watchListId)
	{
		Expression<Func<SymbolObject, bool>> whereWatchList = o => o.WatchListObject.Oid == watchListId.Oid;

		return funcWhereWatchList == null ? whereWatchList : funcWhereWatchList.And(whereWatchList);
	}
	static Expression<Func<TradeGroupObject, bool>> FilterByTradeGroup(Expression<Func<TradeGroupObject, bool>> funcWhereTradeGroup, TypeSafeObjectID<TradeGroupObject> tradeGroupId)
	{
		Expression<Func<TradeGroupObject, bool>> whereTradeGroup = o => o.Oid == tradeGroupId.Oid;

		return funcWhereTradeGroup == null ? whereTradeGroup : funcWhereTradeGroup.And(whereTradeGroup);
	}
	static Expression<Func<TradeGroupUnionObject, bool>> FilterByTradeGroupUnion(Expression<Func<TradeGroupUnionObject, bool>> funcTradeGroupUnionObject, TypeSafeObjectID<TradeGroupUnionObject> tradeGroupUnionId)
	{
		Expression<Func<TradeGroupUnionObject, bool>> whereTradeGroup = o => o.Oid == tradeGroupUnionId.Oid;

		return funcTradeGroupUnionObject == null ? whereTradeGroup : funcTradeGroupUnionObject.And(whereTradeGroup);
	}

	/// <summary>
	/// The union predicate becomes a trade-group predicate that tests whether any of the group's
	/// unions matches. It is joined with And when a group filter exists. A null union filter
	/// returns the group filter as it is, which may be null.
	/// </summary>
	static Expression<Func<TradeGroupObject, bool>> CombineTradeGroupFilters(Expression<Func<TradeGroupObject, bool>> whereTradeGroup, Expression<Func<TradeGroupUnionObject, bool>> whereTradeGroupUnion)
	{
		if (whereTradeGroupUnion != null)
		{
			// The parameter f is a placeholder; ReplaceParameter puts the union predicate in its
			// place, leaving a lambda over o alone.
			Expression<Func<Func<TradeGroupUnionObject, bool>, TradeGroupObject, bool>> anyUnion = (f, o) => o.TradeGroupUnionObjects.Any(f);
			var whereTradeGroupUnionAnd = ExpressionExtensions.ReplaceParameter<Func<Func<TradeGroupUnionObject, bool>, TradeGroupObject, bool>, Func<TradeGroupObject, bool>>(anyUnion, anyUnion.Parameters[0], whereTradeGroupUnion);

			return whereTradeGroup == null ? whereTradeGroupUnionAnd : whereTradeGroup.And(whereTradeGroupUnionAnd);
		}

		return whereTradeGroup;
	}

	/// <summary>
	/// Same pattern one level up: the group filter becomes "any of the trade's groups matches". A
	/// null group filter leaves the open-trade predicate unchanged.
	/// </summary>
	static Expression<Func<OpenTradeBaseObject, bool>> AndWithTradeGroupFilter(Expression<Func<OpenTradeBaseObject, bool>> funcWhereOpenTradeBase, Expression<Func<TradeGroupObject, bool>> whereTradeGroup)
	{
		if (whereTradeGroup != null)
		{
			Expression<Func<Func<TradeGroupObject, bool>, OpenTradeBaseObject, bool>> anyTradeGroup = (f, o) => o.TradeGroupObjects.Any(f);
			var whereOpenTradeBase = ExpressionExtensions.ReplaceParameter<Func<Func<TradeGroupObject, bool>, OpenTradeBaseObject, bool>, Func<OpenTradeBaseObject, bool>>(anyTradeGroup, anyTradeGroup.Parameters[0], whereTradeGroup);

			return funcWhereOpenTradeBase == null ? whereOpenTradeBase : funcWhereOpenTradeBase.And(whereOpenTradeBase);
		}

		return funcWhereOpenTradeBase;
	}
}
