using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The dividends of the stored dividend history that the user's portfolio is missing.
/// </summary>
public static partial class DividendHistoryService
{
    /// <summary>
    /// A stored historical dividend is missing when the user held units of its ticker on the
    /// ex-dividend date and no income of the user for that ticker has the same ex-income date.
    /// Franked (Australian) records come back as HistoricalAustralianDividend.
    /// </summary>
    public static IEnumerable<HistoricalDividend> GetHistoricalDividends(UserSession userSession, IDataSession session)
    {
        var state = new BusinessModelStateImpl(userSession, session);
        UserObject user = state.Session.UserObject;
        UnitOfWork unitOfWork = session.CreateUnitOfWork();

        var recorded = new HashSet<(long, System.DateTime)>(
            new XPQuery<IncomeBaseObject>(unitOfWork)
                .Where(i => i.UserObject.Oid == user.Oid)
                .AsEnumerable()
                .Select(i => (i.StockTickerObject.Oid, i.ExIncomeDate.Date)));

        var missing = new List<HistoricalDividend>();
        foreach (HistoricalDividendObject dividend in new XPQuery<HistoricalDividendObject>(unitOfWork).OrderBy(d => d.ExDividendDate))
        {
            if (recorded.Contains((dividend.StockTickerObject.Oid, dividend.ExDividendDate.Date)))
            {
                continue;
            }

            if (OpenTradeQueries.CalculateRemainingQuantity(false, user, dividend.StockTickerObject, dividend.ExDividendDate) > decimal.Zero)
            {
                missing.Add(state.BusinessModelCache.GetHistoricalDividend(state, dividend));
            }
        }

        return missing;
    }
}
