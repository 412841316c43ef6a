/*
 * Defines the columns of a futures watch list grid. The constructor passes the panel manager,
 * session, a title from the resource table and the watch list id to the base model, then adds
 * every column once, in display order: ticker and description first, then quote fields, then
 * per-ticker statistics.
 */
#region includes
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Core;
#endregion

#pragma warning disable CS1591

public sealed class FuturesWatchListColumns : WatchListModelBase<FuturesTicker>
{
    public FuturesWatchListColumns(DocumentPanelManager panelManager, UserSession session, TypeSafeObjectID<WatchListObject> watchListId)
        : base(panelManager, session, ResourceStrings.Lookup(-467582658), watchListId)
    {
        BuildColumns();
    }

    private void BuildColumns()
    {
        GetGrid().AddTickerColumn(x => x.Ticker, "Ticker", o => o.SetReadOnly(true));
        // Description is kept read-only and starts hidden; columns given null options get no extra
        // option settings.
        GetGrid().AddConverterColumn(x => x.Ticker.Description, "Description", o =>
        {
            o.SetReadOnly(true);
            o.SetVisible(false);
        });
        GetGrid().AddConverterColumn(x => x.Quote.DateTime, "Date", null);
        GetGrid().AddBoolColumnA(x => x.Quote.Volume, "Volume", true, null);
        GetGrid().AddCheckColumn(x => x.Quote.Close, "Close", true, null);
        GetGrid().AddCheckColumn(x => x.Quote.Open, "Open", true, null);
        GetGrid().AddCheckColumn(x => x.Quote.High, "High", true, null);
        GetGrid().AddCheckColumn(x => x.Quote.Low, "Low", true, null);
        // Aux1 and Aux2 appear under the headers Interest and Price and both start hidden.
        GetGrid().AddCheckColumn(x => x.Quote.Aux1, "Interest", true, o => o.SetVisible(false));
        GetGrid().AddCheckColumn(x => x.Quote.Aux2, "Price", true, o => o.SetVisible(false));

        // The ticker statistic columns pass false for the flag that the Volume and price columns
        // above pass as true.
        GetGrid().AddCheckColumn(x => x.Ticker.FiftyTwoWeekHigh, "52w-High", false, null);
        GetGrid().AddCheckColumn(x => x.Ticker.FiftyTwoWeekLow, "52w-Low", false, null);
        GetGrid().AddCheckColumn(x => x.Ticker.FiftyDayAverage, "50d-average", false, null);
        GetGrid().AddCheckColumn(x => x.Ticker.TwoHundredDayAverage, "200d-average", false, null);
        GetGrid().AddCheckColumn(x => x.Ticker.TickSize, "Tick size", false, null);
        GetGrid().AddCheckColumn(x => x.Ticker.TickValue, "Tick value", false, null);
    }
}

#pragma warning restore CS1591
