/*
 * Holds one grid panel's filter state: a ShowAll flag that starts true, and a date range. The
 * range runs from the user's default view start setting to the moment the model is built.
 * MakeWorkingCopy hands the whole model to a TrustDistributionSnapshot constructor.
 */
using System;
using Newtonsoft.Json;
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using static PortfolioManager.Util.Binding.BindablePropertyChangedGetName;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Custom
{
    public class CustomTrustDistributionGridViewPanelModel : SimpleBindableObject
    {
        /// <summary>
        /// Readonly, so DateTimeRange always returns this one instance, and changes have to happen
        /// inside it.
        /// </summary>
        private readonly ObservableDateTimeRange _dateTimeRange;
        private bool _showAll;

        public CustomTrustDistributionGridViewPanelModel()
        {
            // This goes through the ShowAll setter before the range is created, which works
            // because the setter touches only _showAll.
            ShowAll = true;             
            _dateTimeRange = new ObservableDateTimeRange(
                AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, 
                DateTime.Now);
        }

        /// <summary>
        /// Every call builds a new snapshot from the model as it is at that moment.
        /// </summary>
        public TrustDistributionSnapshot MakeWorkingCopy() =>
            new TrustDistributionSnapshot(this);

        public ObservableDateTimeRange DateTimeRange => _dateTimeRange;

        public bool ShowAll
        {
            get => _showAll;
            set => SetProperty(ref _showAll, value,
                () => ShowAll);
        }
    }
}
