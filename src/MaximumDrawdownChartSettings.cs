/*
 * Captures the filter mode, base currency and date range of a maximum drawdown chart model when it
 * is constructed. The range is stored as the result of Clone rather than as the model's own range
 * instance.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Chart.Line;

public sealed class MaximumDrawdownChartSettings
{
    private readonly TradeFilterModeType _TradeFilterModeType;
    private readonly CurrencyObject _CurrencyObject;
    private readonly ObservableDateTimeRange _DateTimeRange;

    public MaximumDrawdownChartSettings(MaximumDrawdownChartViewPanelModel model)
    {
        _TradeFilterModeType = model.TradeFilterModeType;
        _CurrencyObject = model.BaseCurrencyObject;
        _DateTimeRange = model.DateTimeRange.Clone();
    }

    public TradeFilterModeType GetTradeFilterMode() => _TradeFilterModeType;

    public CurrencyObject GetBaseCurrency() => _CurrencyObject;

    public ObservableDateTimeRange GetDateTimeRange() => _DateTimeRange;
}
