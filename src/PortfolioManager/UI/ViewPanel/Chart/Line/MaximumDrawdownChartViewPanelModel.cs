/*
 * Holds the settings for a maximum drawdown chart panel: a trade filter mode, a base currency and
 * a date range. The constructor seeds the range from the user's default view start up to the
 * current time. MakeWorkingCopy then hands the whole model to a MaximumDrawdownChartSettings
 * constructor, which decides what it reads from it.
 */
using DevExpress.Xpf.Printing;
using PortfolioManager.BusinessModel;
using PortfolioManager.BusinessModel.Report;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;
using PortfolioManager.Core;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PortfolioManager.UI.ViewPanel.Chart.Line
{
    [ExcludeFromCodeCoverage]
    public class MaximumDrawdownChartViewPanelModel : SimpleBindableObject
    {
        #region Property - Update

        #region Property - TradeFilterModeType

        private TradeFilterModeType _tradeFilterModeType;

        public MaximumDrawdownChartViewPanelModel()
        {
            // The range end comes from DateTime.Now once, at the moment the model is built.
            DateTimeRange = new ObservableDateTimeRange(AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, DateTime.Now);
        }

        public MaximumDrawdownChartSettings MakeWorkingCopy()
        {
            return new MaximumDrawdownChartSettings(this);
        }

        public TradeFilterModeType TradeFilterModeType
        {
            get => _tradeFilterModeType;
            set => SetProperty(ref _tradeFilterModeType, value, () => TradeFilterModeType);
        }

        #endregion Property - TradeFilterModeType

        #region Property - Currency

        /// <summary>
        /// The constructor leaves this unset, so BaseCurrencyObject returns null until a currency
        /// is assigned.
        /// </summary>
        private CurrencyObject _currencyObject;

        public CurrencyObject BaseCurrencyObject
        {
            get => _currencyObject;
            set => SetProperty(ref _currencyObject, value, () => BaseCurrencyObject);
        }

        #endregion Property - Currency

        #region Property - ObservableDateTimeRange

        public ObservableDateTimeRange DateTimeRange { get; }

        #endregion Property - ObservableDateTimeRange

        #endregion Property - Update
    }
}
