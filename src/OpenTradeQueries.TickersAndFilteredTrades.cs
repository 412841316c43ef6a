/*
 * Queries a user's open trades with XPO LINQ queries over a unit of work. One method lists the
 * tickers that have at least one open trade, and another lists the open trades for a single
 * ticker. FilterOpenTrades picks a query based on the filter source's mode and copies its results
 * into a ResultList. GetFilteredOpenTrades is the instance entry point: it creates a new unit of
 * work from the data session and passes this instance's user. The flag argument is passed
 * unchanged to each XPQuery constructor.
 */
#region

using DevExpress.Xpo;

using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

using System.Collections.Generic;
using System.Linq;

#endregion

public sealed partial class OpenTradeQueries : DataSourceBase
{
    #region Public Methods and Operators

    /// <summary>Gets the tickers that have open trades for the user.</summary>
    /// <param name="flag">The flag.</param>
    /// <param name="userObject">The user object.</param>
    /// <returns>The <see cref="IEnumerable{T}" />.</returns>
    public static IEnumerable<TickerBaseObject> GetOpenTradeTickers(bool flag, UserObject userObject)
    {
        // Both queries read through the user's UnitOfWork, which is the session that holds
        // userObject.
        var tickers = new XPQuery<TickerBaseObject>(userObject.UnitOfWork, flag);

        var targetTrades = new XPQuery<OpenTradeBaseObject>(userObject.UnitOfWork, flag);

        // A trade counts as open only when it is neither pending nor income pending and its
        // current quantity has SoldStatus None. GetTickerOpenTrades repeats these tests, so change
        // both together.
        var tickersWithTradesOpen = targetTrades.Join(
            tickers,
            otbo => otbo.TickerBaseObject,
            tbo => tbo,
            (otbo, tbo) => new { otbo, tbo }).Where(
            opentickers => opentickers.otbo.UserObject == userObject
                           && opentickers.otbo.IsPending == false
                           && opentickers.otbo.IsIncomePending == false
                           && (int)opentickers.otbo.CurrentOpenTradeQuantityObject.SoldStatus == (int)OpenTradeSoldStatus.None);
        // Projecting to the ticker and calling Distinct returns each ticker once, so a ticker with
        // three open trades gives one row; the query is deferred and runs when it is enumerated.
        return tickersWithTradesOpen.Select(opentickers => opentickers.tbo).Distinct();
    }

    /// <summary>
    /// Returns a deferred query of the user's open trades for one ticker, adding a ticker match to
    /// the shared open tests.
    /// </summary>
    public static IEnumerable<OpenTradeBaseObject> GetTickerOpenTrades(
        bool flag,
        UserObject userObject,
        TickerBaseObject tickerBaseObject)
    {
        var targetTrades = new XPQuery<OpenTradeBaseObject>(userObject.UnitOfWork, flag);
        return targetTrades.Where(
                otbo => otbo.UserObject == userObject && otbo.IsPending == false && otbo.IsIncomePending == false
                        && (int)otbo.CurrentOpenTradeQuantityObject.SoldStatus == (int)OpenTradeSoldStatus.None
                        && otbo.TickerBaseObject == tickerBaseObject).Distinct();
    }

    /// <summary>Gets the open trades matching the filter.</summary>
    /// <param name="flag">The flag.</param>
    /// <param name="filterSource">The filter source.</param>
    /// <returns>The <see cref="IEnumerable{T}" />.</returns>
    public IEnumerable<OpenTradeBaseObject> GetFilteredOpenTrades(bool flag, IFilterSource filterSource)
    {
        // A new unit of work is created on each call and is not disposed here; the returned trades
        // are loaded through it.
        var unitOfWork = this.GetDataSession().CreateUnitOfWork();

        return FilterOpenTrades(unitOfWork, flag, this.user, filterSource);
    }

    public static ResultList<OpenTradeBaseObject> FilterOpenTrades(
        UnitOfWork unitOfWork,
        bool flag,
        UserObject userObject,
        IFilterSource filterSource)
    {
        var result = new ResultList<OpenTradeBaseObject>();
        // CurrentlyOpen and InitialOpen share one query, and any mode outside the four handled
        // throws instead of returning an empty list.
        switch (filterSource.GetFilterMode())
        {
            case TradeFilterModeType.CurrentlyOpen:
            case TradeFilterModeType.InitialOpen:
                var opens = GetOpenTrades(unitOfWork, flag, userObject, filterSource);
                result.AddRange(opens);
                break;

            case TradeFilterModeType.Closed:
                var closed = GetOpenTradeOids(unitOfWork, flag, userObject, filterSource);
                result.AddRange(closed);
                break;

            case TradeFilterModeType.All:
                var alls = GetOpenTrades2(unitOfWork, flag, userObject, filterSource);
                result.AddRange(alls);
                break;

            default:
                throw new InvalidEnumException(
                    filterSource.GetFilterMode(),
                    ResourceStrings.Lookup(-467430116));
        }

        // Only one branch fills result, so it holds just that query's trades.
        return result;
    }

    #endregion
}
