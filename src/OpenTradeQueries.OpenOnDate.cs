/*
 * Queries a user's share and share-margin trades that were open at the start of a given day,
 * returning either their distinct stock tickers or the trades for one ticker; both queries use the
 * same filter on the user's unit of work.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Logger;
using DevExpress.Xpo.Metadata;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class OpenTradeQueries : DataSourceBase {
	/// <summary>
	/// A trade counts if it was made before the given day and was never sold or was last sold on or
	/// after that day. Times are dropped, so for day D a trade made on D is left out, while one
	/// sold on D still counts.
	/// </summary>
	public static IEnumerable<StockTickerObject> GetOpenTradeTickers(bool inTransaction, UserObject user, DateTime date) => new XPQuery<OpenTradeBaseObject>(user.UnitOfWork, inTransaction).Join(new XPQuery<StockTickerObject>(user.UnitOfWork, inTransaction), otbo => otbo.TickerBaseObject, tbo => tbo, (otbo, tbo) => new { otbo, tbo })
		.Where(pair => pair.otbo.UserObject == user && !pair.otbo.IsPending && !pair.otbo.IsIncomePending && (pair.otbo.TransactionDateTime.Date < date.Date) && (pair.otbo.CurrentOpenTradeQuantityObject.SoldStatus == OpenTradeSoldStatus.None || pair.otbo.CurrentOpenTradeQuantityObject.LastSoldDateTime.Value.Date >= date.Date) && (pair.otbo is OpenShareTradeObject || pair.otbo is OpenShareMarginTradeObject))
		.Select(pair => pair.tbo).Distinct();
	/// <summary>
	/// Uses the same filter as the ticker query, limited to one ticker.
	/// </summary>
	public static IEnumerable<OpenTradeBaseObject> GetOpenTradesForTicker(bool inTransaction, UserObject user, TickerBaseObject ticker, DateTime asOfDate, bool flag) => new XPQuery<OpenTradeBaseObject>(user.UnitOfWork, inTransaction).Where(otbo => otbo.UserObject == user && !otbo.IsPending && !otbo.IsIncomePending && (otbo.TransactionDateTime.Date < asOfDate.Date) && (otbo.CurrentOpenTradeQuantityObject.SoldStatus == OpenTradeSoldStatus.None || otbo.CurrentOpenTradeQuantityObject.LastSoldDateTime.Value.Date >= asOfDate.Date) && (otbo is OpenShareTradeObject || otbo is OpenShareMarginTradeObject) && otbo.TickerBaseObject == ticker);
	/// <summary>
	/// Passes this instance's user to the two-argument overload.
	/// </summary>
	public IEnumerable<TickerBaseObject> GetTickers(bool inTransaction) => GetOpenTradeTickers(inTransaction, user);
}
