using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Chart.Line;

public sealed class EquityChartState {
    private readonly TradeFilterModeType tradeFilterMode;
    private readonly CurrencyObject baseCurrency;
    private readonly ObservableDateTimeRange dateTimeRange;

    /// <summary>
    /// Captures the model's current settings as a snapshot; the range is cloned so later edits on
    /// the chart do not alter the saved state.
    /// </summary>
    public EquityChartState(EquityChartViewPanelModel model) {
        this.tradeFilterMode = model.TradeFilterModeType;
        // The currency object is held by reference, not copied.
        this.baseCurrency = model.BaseCurrencyObject;
        this.dateTimeRange = model.DateTimeRange.Clone();
    }

    public TradeFilterModeType GetTradeFilterMode() => tradeFilterMode;

    public CurrencyObject GetBaseCurrency() => this.baseCurrency;

    public ObservableDateTimeRange GetDateTimeRange() => this.dateTimeRange;
}
