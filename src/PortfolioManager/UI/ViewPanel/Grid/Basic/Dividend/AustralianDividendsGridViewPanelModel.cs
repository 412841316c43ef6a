/*
 * Keeps the Australian dividends grid's filter: ShowAll, which starts true, and a date range from
 * the user's default view start to the time of construction. MakeWorkingCopy passes the model
 * itself to AustralianDividendsFilterState.
 */
using System;
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using Newtonsoft.Json;
using static PortfolioManager.Util.Binding.BindablePropertyChangedGetName;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Dividend
{
    public class AustralianDividendsGridViewPanelModel : SimpleBindableObject
    {
        private readonly ObservableDateTimeRange _dateTimeRange;
        private bool _showAll;

        public AustralianDividendsGridViewPanelModel()
        {
            ShowAll = true;             
            // DateTime.Now is read once, here, so the end of the range is the moment the model was
            // built.
            _dateTimeRange = new ObservableDateTimeRange(
                AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, 
                DateTime.Now);
        }
        
        /// <summary>
        /// Returns a new AustralianDividendsFilterState on each call, built from this model.
        /// </summary>
        public AustralianDividendsFilterState MakeWorkingCopy() =>
            new AustralianDividendsFilterState(this);
        
        /// <summary>
        /// The same readonly instance is returned every time.
        /// </summary>
        public ObservableDateTimeRange DateTimeRange => _dateTimeRange;

        public bool ShowAll
        {
            get => _showAll;
            set => SetProperty(ref _showAll, value,
                () => ShowAll);
        }
    }
}
