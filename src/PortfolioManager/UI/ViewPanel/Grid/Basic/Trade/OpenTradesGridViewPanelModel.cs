/*
 * Holds the open trades grid's settings: a ticker quotes type, a ShowAll flag and a date range.
 * The range goes from the user's default view start setting to the moment of construction.
 * MakeWorkingCopy hands the model to an OpenTradesSettingsSnapshot constructor.
 */
using System;
using Newtonsoft.Json;
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using static PortfolioManager.Util.Binding.BindablePropertyChangedGetName;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Trade
{
    public class OpenTradesGridViewPanelModel : SimpleBindableObject
    {
        /// <summary>
        /// The constructor never sets this, so it holds its type's default value until something
        /// assigns it.
        /// </summary>
        private TickerQuotesType _tickerQuotesType;
        private readonly ObservableDateTimeRange _dateTimeRange;
        private bool _showAll;

        public OpenTradesGridViewPanelModel()
        {
            // Unlike _tickerQuotesType, ShowAll is set explicitly, and it starts true.
            ShowAll = true;             
            _dateTimeRange = new ObservableDateTimeRange(
                AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, 
                DateTime.Now);
        }
        
        /// <summary>
        /// A new snapshot is built from this model on each call.
        /// </summary>
        public OpenTradesSettingsSnapshot MakeWorkingCopy() =>
            new OpenTradesSettingsSnapshot(this);

        public TickerQuotesType TickerQuotesType
        {
            get => _tickerQuotesType;
            // Setting this goes through SetProperty, the same as ShowAll.
            set => SetProperty(ref _tickerQuotesType, value,
                () => TickerQuotesType);
        }
        
        public ObservableDateTimeRange DateTimeRange => _dateTimeRange;

        public bool ShowAll
        {
            get => _showAll;
            set => SetProperty(ref _showAll, value,
                () => ShowAll);
        }
    }
}
