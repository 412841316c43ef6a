/*
 * A bindable settings model for the equity chart, holding a trade filter mode, a base currency and
 * a date range; MakeWorkingCopy passes the model itself to a new EquityChartState.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;


namespace PortfolioManager.UI.ViewPanel.Chart.Line
{
    public class EquityChartViewPanelModel : SimpleBindableObject
    {
        private TradeFilterModeType tradeFilterModeType;
        private CurrencyObject baseCurrencyObject;
        private readonly ObservableDateTimeRange dateTimeRange;

        public EquityChartViewPanelModel()
        {
            // Range start comes from the user's default view setting and its end is DateTime.Now
            // when the model is constructed, fixed from then on unless changed on the range
            // object.
            dateTimeRange = new ObservableDateTimeRange(AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, System.DateTime.Now);
        }

        public EquityChartState MakeWorkingCopy()
        {
            return new EquityChartState(this);
        }

        public TradeFilterModeType TradeFilterModeType { get => tradeFilterModeType; set => SetProperty(ref tradeFilterModeType, value, () => TradeFilterModeType); }

        public CurrencyObject BaseCurrencyObject { get => baseCurrencyObject; set => SetProperty(ref baseCurrencyObject, value, () => BaseCurrencyObject); }

        /// <summary>
        /// Exposed without a setter, so the same range instance stays in place for the model's
        /// lifetime.
        /// </summary>
        public ObservableDateTimeRange DateTimeRange => dateTimeRange;
    }
}
