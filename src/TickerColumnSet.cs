/*
 * Defines the column layout of a watch-list grid. The constructor passes the panel manager,
 * session, a looked-up title string and the watch-list id to the base, then calls Initialize,
 * which registers every column on the grid returned by GetGrid. Each column binds a row to a
 * member of its Ticker or Quote through a lambda expression and has a header text. Some columns
 * also get a callback that marks them active or hidden.
 */
using System;
using System.Linq.Expressions;
using PortfolioManager.Core;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

public sealed class TickerColumnSet : WatchListModelBase<StockTicker>
{
    public TickerColumnSet(DocumentPanelManager panelManager, UserSession session,
        TypeSafeObjectID<WatchListObject> watchListId) : base(panelManager, session,
        ResourceStrings.Lookup(-467581167), watchListId)
    {
        // Columns are registered here, once per instance, after the base constructor has received
        // its arguments.
        Initialize();
    }

    /// <summary>
    /// The order of these calls is the order in which columns are added to the grid.
    /// </summary>
    private void Initialize()
    {
        GetGrid().AddTickerColumn(row => row.Ticker, "Ticker", column => { column.SetActive(true); });
        // Description reads straight from the ticker, like the Ticker column.
        GetGrid().AddConverterColumn(row => row.Ticker.Description, "Description", column =>
        {
            // Unlike Ticker, this column is both marked active and hidden.
            column.SetActive(true);
            column.SetVisible(false);
        });
        // A null callback leaves this column with no active or visibility settings of its own.
        GetGrid().AddConverterColumn(row => row.Quote.DateTime, "Date", null);
        GetGrid().AddBoolColumnA(row => row.Quote.Volume, "Volume", true, null);
        GetGrid().AddCheckColumn(row => row.Quote.Close, "Close", true, null);
        GetGrid().AddCheckColumn(row => row.Quote.Open, "Open", true, null);
        GetGrid().AddCheckColumn(row => row.Quote.High, "High", true, null);
        GetGrid().AddCheckColumn(row => row.Quote.Low, "Low", true, null);
        // The quote's Aux1 value is shown under the header "Relative Index". This column and Aux 2
        // start hidden.
        GetGrid().AddCheckColumn(row => row.Quote.Aux1, "Relative Index", true,
            column => { column.SetVisible(false); });
        GetGrid().AddCheckColumn(row => row.Quote.Aux2, "Aux 2", true,
            column => { column.SetVisible(false); });
        // The ticker-level figures from here on pass false as the third argument, where the quote
        // price columns pass true.
        GetGrid().AddCheckColumn(row => row.Ticker.FiftyTwoWeekHigh, "Fifty Two Week High", false, null);
        GetGrid().AddCheckColumn(row => row.Ticker.FiftyTwoWeekLow, "Fifty Two Week Low", false, null);
        GetGrid().AddCheckColumn(row => row.Ticker.FiftyDayAverage, "Fifty Day Average", false, null);
        GetGrid().AddCheckColumn(row => row.Ticker.TwoHundredDayAverage, "Two Hundred Day Average", false, null);
        // Both dividend dates come from LatestHistoricalDividendOrDefault and use the pattern "MMM
        // dd, yyyy": an abbreviated month name, a two-digit day and a four-digit year.
        GetGrid().AddTypeColumn(row => row.Ticker.LatestHistoricalDividendOrDefault.DividendPayDate, "Dividend Pay Date", "MMM dd, yyyy",
            column => { column.SetVisible(false); });
        GetGrid().AddTypeColumn(row => row.Ticker.LatestHistoricalDividendOrDefault.ExDividendDate, "Ex Dividend Date", "MMM dd, yyyy",
            column => { column.SetVisible(false); });
        GetGrid().AddCheckColumn(row => row.Ticker.LatestHistoricalDividendOrDefault.DividendRatePerUnit,
            "Dividend Rate/Unit", false, column => { column.SetVisible(false); });
        GetGrid().AddCheckColumn(row => row.Ticker.DividendPayoutRatio, "Dividend Payout Ratio", false,
            column => { column.SetVisible(false); });
        GetGrid().AddCheckColumn(row => row.Ticker.TrailingAnnualDividendRatePerUnit,
            "Trailing Dividend Rate/Unit", false, column => { column.SetVisible(false); });
        // The two yield columns use AddObjectColumn, while the per-unit rates around them use
        // AddCheckColumn.
        GetGrid().AddObjectColumn(row => row.Ticker.TrailingAnnualDividendYield, "Trailing Dividend Yield", false,
            column => { column.SetVisible(false); });
        GetGrid().AddCheckColumn(row => row.Ticker.ForwardAnnualDividendRatePerUnit,
            "Forward Dividend Rate/Unit", false, column => { column.SetVisible(false); });
        GetGrid().AddObjectColumn(row => row.Ticker.ForwardAnnualDividendYield, "Forward Dividend Yield", false,
            column => { column.SetVisible(false); });
        // The per-share and ratio columns pass no callback, so none of them is hidden here.
        GetGrid().AddCheckColumn(row => row.Ticker.EarningsPerShare, "EPS (TTM)", false, null);
        GetGrid().AddCheckColumn(row => row.Ticker.BookValuePerShare, "Book Value/Share", false, null);
        GetGrid().AddCheckColumn(row => row.Ticker.PriceToSalesRatio, "Price/Sales Ratio", false, null);
        GetGrid().AddCheckColumn(row => row.Ticker.PriceToEarningsRatio, "PE Ratio", false, null);
        GetGrid().AddCheckColumn(row => row.Ticker.PriceEarningsToGrowthRatio, "PEG Ratio", false, null);
        // Market capitalization and floating stock both use AddBoolColumnB with false.
        GetGrid().AddBoolColumnB(row => row.Ticker.MarketCapitalization, "Market Capitalization", false, null);
        GetGrid().AddBoolColumnB(row => row.Ticker.FloatingStock, "Floating Stock", false, null);
    }
}
