/*
 * Captures a custom trade grid model's quote type, date range and show-all flag at construction
 * and returns them unchanged through its getters.
 */
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Custom;

public sealed class CustomTradeGridSnapshot
{
    private readonly TickerQuotesType tickerQuotesType;
    private readonly ObservableDateTimeRange dateTimeRange;
    private readonly bool showAll;

    public CustomTradeGridSnapshot(CustomTradeGridViewPanelModel model)
    {
        this.tickerQuotesType = model.TickerQuotesType;
        // Cloned so that later edits to the model's range do not reach the snapshot.
        this.dateTimeRange = model.DateTimeRange.Clone();
        this.showAll = model.ShowAll;
    }

    public TickerQuotesType GetTickerQuotesType()
    {
        return this.tickerQuotesType;
    }

    public ObservableDateTimeRange GetDateTimeRange()
    {
        return this.dateTimeRange;
    }

    public bool GetShowAll()
    {
        return this.showAll;
    }
}
