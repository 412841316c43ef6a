/*
 * Holds the settings for a custom trade grid panel: a ticker quotes type, a ShowAll flag and a
 * date range. The constructor sets ShowAll to true and builds the range from the user's default
 * view start to the current time, while the ticker quotes type is left at its enum default.
 * MakeWorkingCopy passes the model to a CustomTradeGridSnapshot constructor.
 */
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Custom
{
    [ExcludeFromCodeCoverage]
    public class CustomTradeGridViewPanelModel : SimpleBindableObject
    {
        #region Property - Update

        #region Property - TickerType

        private TickerQuotesType _tickerQuotesType;

        public CustomTradeGridViewPanelModel()
        {
            ShowAll = true;
            DateTimeRange = new ObservableDateTimeRange(AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, DateTime.Now);
        }

        public CustomTradeGridSnapshot MakeWorkingCopy()
        {
            return new CustomTradeGridSnapshot(this);
        }

        public TickerQuotesType TickerQuotesType
        {
            get => _tickerQuotesType;
            set => SetProperty(ref _tickerQuotesType, value, () => TickerQuotesType);
        }

        #endregion Property - TickerType

        public ObservableDateTimeRange DateTimeRange { get; }

        #region Property - ShowAll

        private bool _showAll;

        public bool ShowAll
        {
            get => _showAll;
            set => SetProperty(ref _showAll, value, () => ShowAll);
        }

        #endregion Property - ShowAll

        #endregion Property - Update
    }
}
