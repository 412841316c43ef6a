using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Trade;

/// <summary>
/// Defines a open trades grid view panel model without events or ways to change its result state
/// </summary>
public sealed class OpenTradesSettingsSnapshot
{
    private readonly TickerQuotesType _tickerQuotesType;
    private readonly ObservableDateTimeRange _dateTimeRange;
    private readonly bool _showAll;

    /// <summary>
    /// Create a new instance of OpenTradesSettingsSnapshot 
    /// </summary>
    /// <param name="openTradesGridViewPanelModel">Open trade grid view model to extract its result state</param>
    public OpenTradesSettingsSnapshot(OpenTradesGridViewPanelModel openTradesGridViewPanelModel)
    {
        this._tickerQuotesType = openTradesGridViewPanelModel.TickerQuotesType;
        // The range is cloned because ObservableDateTimeRange is mutable and would otherwise
        // follow the live panel.
        this._dateTimeRange = openTradesGridViewPanelModel.DateTimeRange.Clone();
        this._showAll = openTradesGridViewPanelModel.ShowAll;
    }

    /// <summary>
    /// Ticker quote type to show
    /// </summary>
    public TickerQuotesType GetTickerQuotesType() => this._tickerQuotesType;

    /// <summary>
    /// Minimum and maximum range of dates to show the trades
    /// </summary>
    public ObservableDateTimeRange GetDateRange() => this._dateTimeRange;

    /// <summary>
    /// Indicates if the trade in limbo account should be shown too
    /// </summary>
    public bool GetShowAll() => this._showAll;
}
