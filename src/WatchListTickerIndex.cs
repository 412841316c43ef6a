/*
 * Builds a watch-list view of currency pair tickers: the constructor hands the panel manager,
 * session and watch-list identifier to the base class, then defines grid columns from each ticker,
 * its quote and its currency codes.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Core;
using PortfolioManager.BusinessModel;

public sealed class WatchListTickerIndex : WatchListModelBase<CurrencyPairTicker>
{
    public WatchListTickerIndex(DocumentPanelManager panelManager, UserSession session, TypeSafeObjectID<WatchListObject> watchListXPO) :
            base(panelManager, session, ResourceStrings.Lookup(-467582591), watchListXPO)
    {
        // Only the ticker column explicitly enables sorting.
        GetGrid().AddTickerColumn(t => t.Ticker, "ITicker", o => o.SetAllowSorting(true));

        GetGrid().AddConverterColumn(p => p.Quote.DateTime, "DateTime", null);
        GetGrid().AddBoolColumnA(p => p.Quote.Volume, "Volume", true, null);
        GetGrid().AddCheckColumn(p => p.Quote.Close, "Close", true, null);
        GetGrid().AddCheckColumn(p => p.Quote.Open, "Open", true, null);
        GetGrid().AddCheckColumn(p => p.Quote.High, "High", true, null);
        GetGrid().AddCheckColumn(p => p.Quote.Low, "Low", true, null);
        // Aux1 and Aux2 pass an option callback turning filtering off, while the other columns
        // pass null for options.
        GetGrid().AddCheckColumn(p => p.Quote.Aux1, "Aux1", true, o => o.SetFiltering(false));
        GetGrid().AddCheckColumn(p => p.Quote.Aux2, "Aux2", true, o => o.SetFiltering(false));

        // Ticker statistics columns pass false for the third argument, where quote columns pass
        // true.
        GetGrid().AddCheckColumn(t => t.Ticker.FiftyTwoWeekHigh, "FiftyTwoWeekHigh", false, null);
        GetGrid().AddCheckColumn(t => t.Ticker.FiftyTwoWeekLow, "FiftyTwoWeekLow", false, null);
        GetGrid().AddCheckColumn(t => t.Ticker.FiftyDayAverage, "FiftyDayAverage", false, null);
        GetGrid().AddCheckColumn(t => t.Ticker.TwoHundredDayAverage, "TwoHundredDayAverage", false, null);
        // Currency columns show only the Code of the base and term currencies.
        GetGrid().AddConverterColumn(t => t.Ticker.BaseCurrency.Code, "BaseCurrency", null);
        GetGrid().AddConverterColumn(t => t.Ticker.TermCurrency.Code, "TermCurrency", null);
    }
}
