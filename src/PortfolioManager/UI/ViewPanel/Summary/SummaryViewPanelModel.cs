/*
 * Holds the summary view's settings: the quote type, the trade filter mode, a date range and a
 * show-all flag. The properties with setters go through SimpleBindableObject's SetProperty.
 * MakeWorkingCopy passes this instance to SummaryViewState to build a new state object.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.ViewPanel.Summary
{
    public class SummaryViewPanelModel : SimpleBindableObject
    {
        private TickerQuotesType tickerQuotesType;
        private TradeFilterModeType tradeFilterModeType;
        private readonly ObservableDateTimeRange dateTimeRange;
        private bool showAll;

        public SummaryViewPanelModel()
        {
            // The filter mode starts as All and show-all starts as true, while the quote type
            // keeps its enum default.
            tradeFilterModeType = TradeFilterModeType.All;
            ShowAll = true;

            // The range runs from the user's configured default start to the moment of
            // construction, and this field is never reassigned.
            dateTimeRange = new ObservableDateTimeRange(AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, DateTime.Now);
        }

        public SummaryViewState MakeWorkingCopy()
        {
            return new SummaryViewState(this);
        }

        public TickerQuotesType TickerQuotesType
        {
            get => tickerQuotesType;
            set => SetProperty(ref tickerQuotesType, value, () => TickerQuotesType);
        }

        public TradeFilterModeType TradeFilterModeType
        {
            get => tradeFilterModeType;
            set => SetProperty(ref tradeFilterModeType, value, () => TradeFilterModeType);
        }

        public ObservableDateTimeRange DateTimeRange => dateTimeRange;

        public bool ShowAll
        {
            get => showAll;
            set => SetProperty(ref showAll, value, () => ShowAll);
        }
    }
}
