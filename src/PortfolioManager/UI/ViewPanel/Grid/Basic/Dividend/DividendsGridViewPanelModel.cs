/*
 * Holds the dividends grid's filter settings, a ShowAll flag and a date range. The range is seeded
 * from the user's default view start setting and the current time. MakeWorkingCopy turns the model
 * into a DividendsWorkingCopy.
 */
using System;
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using Newtonsoft.Json;
using static PortfolioManager.Util.Binding.BindablePropertyChangedGetName;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Dividend
{
    public class DividendsGridViewPanelModel : SimpleBindableObject
    {
        private readonly ObservableDateTimeRange _dateTimeRange;
        private bool _showAll;

        public DividendsGridViewPanelModel()
        {
            // The setter only updates _showAll, so it is harmless that this runs before
            // _dateTimeRange is assigned.
            ShowAll = true;             
            _dateTimeRange = new ObservableDateTimeRange(
                AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, 
                DateTime.Now);
        }
        
        /// <summary>
        /// Builds a fresh DividendsWorkingCopy from this model on each call.
        /// </summary>
        public DividendsWorkingCopy MakeWorkingCopy() =>
            new DividendsWorkingCopy(this);

        public ObservableDateTimeRange DateTimeRange => _dateTimeRange;

        public bool ShowAll
        {
            get => _showAll;
            // SetProperty gets the field by ref and a lambda naming this property.
            set => SetProperty(ref _showAll, value,
                () => ShowAll);
        }
    }
}
