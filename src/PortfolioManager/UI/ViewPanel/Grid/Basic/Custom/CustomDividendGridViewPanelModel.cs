/*
 * Stores the filters of a dividend grid panel, a show-all flag and a date range, and passes itself
 * to a DividendGridSnapshot constructor in MakeWorkingCopy.
 */
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using System;
using System.Diagnostics.CodeAnalysis;
using PortfolioManager.Util;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Custom
{
    [ExcludeFromCodeCoverage]
    public class CustomDividendGridViewPanelModel : SimpleBindableObject
    {
        public CustomDividendGridViewPanelModel()
        {
            // Set through the property rather than the field, so even the initial true value goes
            // through SetProperty.
            ShowAll = true;
            DateTimeRange = new ObservableDateTimeRange(AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, DateTime.Now);
        }

        public DividendGridSnapshot MakeWorkingCopy()
        {
            return new DividendGridSnapshot(this);
        }

        /// <summary>
        /// Has no setter, so the range object built in the constructor stays the one exposed.
        /// </summary>
        public ObservableDateTimeRange DateTimeRange { get; }

        #region Property - Update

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
