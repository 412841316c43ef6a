/*
 * Builds the grid for a watch list's tickers. The constructor passes the panel manager, the
 * session, the watch list ID and a looked-up resource string to the base, then adds columns for
 * each ticker, its description, its quote fields and its price statistics. The callbacks adjust
 * individual columns; null keeps a column's default settings.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class WatchListTickerQuery : WatchListModelBase<TickerBase> {
	public WatchListTickerQuery(DocumentPanelManager a, UserSession b,
		TypeSafeObjectID<WatchListObject> o)
		: base(a, b, ResourceStrings.Lookup(-467581297), o) {
		// Columns are added only after the base constructor has finished.
		ConfigureColumns();
	}


	private void ConfigureColumns() {
		// The ticker column is made visible.
		GetGrid().AddTickerColumn(p => p.Ticker, ResourceStrings.Lookup(-467433451), v => {
			v.SetVisible(true);
		});
		// The description column is made visible, and sorting on it is turned off.
		GetGrid().AddConverterColumn(p => p.Ticker.Description, ResourceStrings.Lookup(-467417051), v => {
			v.SetVisible(true);
			v.SetAllowSorting(false);
		});
		GetGrid().AddConverterColumn(p => p.Quote.DateTime, ResourceStrings.Lookup(-467582646), null);
		GetGrid().AddBoolColumnA(p => p.Quote.Volume, ResourceStrings.Lookup(-467412081), true, null);
		GetGrid().AddCheckColumn(p => p.Quote.Close, ResourceStrings.Lookup(-467411997), true, null);
		GetGrid().AddCheckColumn(p => p.Quote.Open, ResourceStrings.Lookup(-467412029), true, null);
		GetGrid().AddCheckColumn(p => p.Quote.High, ResourceStrings.Lookup(-467412002), true, null);
		GetGrid().AddCheckColumn(p => p.Quote.Low, ResourceStrings.Lookup(-467412011), true, null);
		// Sorting is turned off for both auxiliary quote values.
		GetGrid().AddCheckColumn(p => p.Quote.Aux1, ResourceStrings.Lookup(-467582632), true,
			v => { v.SetAllowSorting(false); });
		GetGrid().AddCheckColumn(p => p.Quote.Aux2, ResourceStrings.Lookup(-467582633), true,
			v => { v.SetAllowSorting(false); });
		// The ticker statistics pass false as the third argument, where the quote columns pass
		// true.
		GetGrid().AddCheckColumn(p => p.Ticker.FiftyTwoWeekHigh, ResourceStrings.Lookup(-467582622), false, null);
		GetGrid().AddCheckColumn(p => p.Ticker.FiftyTwoWeekLow, ResourceStrings.Lookup(-467582595), false, null);
		GetGrid().AddCheckColumn(p => p.Ticker.FiftyDayAverage, ResourceStrings.Lookup(-467582705), false, null);
		GetGrid().AddCheckColumn(p => p.Ticker.TwoHundredDayAverage, ResourceStrings.Lookup(-467582696), false, null);
	}
}
