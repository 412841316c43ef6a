using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Writes a ticker's dividend history, as the data feeds delivered it, into the ticker's stored
/// dividends.
/// </summary>
public static partial class DividendHistoryService
{
    /// <summary>
    /// Each dividend not stored yet updates the stored row of its ex-dividend date, or becomes a new
    /// row of the ticker when there is none; stored dividends are left as they are.
    /// </summary>
    public static void MergeDividendRecords(StockTickerObject stockTicker, IReadOnlyList<IHistoricalDividend> dividends)
    {
        foreach (IHistoricalDividend dividend in dividends.Where(d => d.HistoricalDividendStatus == HistoricalDividendStatus.New))
        {
            HistoricalDividendObject stored = stockTicker.HistoricalDividendObjects.FirstOrDefault(o => o.ExDividendDate == dividend.ExDividendDate);
            if (stored == null)
            {
                stored = new HistoricalDividendObject((UnitOfWork)stockTicker.Session);
                stored.StockTickerObject = stockTicker;
            }
            stored.Update(dividend);
            dividend.HistoricalDividendStatus = HistoricalDividendStatus.InDatabase;
        }
    }
}
