/*
 * Stores the filters of an Australian dividend grid panel: a ShowAll flag that the constructor
 * sets to true and a date range from the user's default view start to the moment of construction.
 * MakeWorkingCopy passes the model to a DividendGridState constructor.
 */
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using System;
using System.Diagnostics.CodeAnalysis;
using PortfolioManager.Util;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Custom
{
    [ExcludeFromCodeCoverage]
    public class CustomAustralianDividendGridViewPanelModel : SimpleBindableObject
    {
        public CustomAustralianDividendGridViewPanelModel()
        {
            ShowAll = true;
            DateTimeRange = new ObservableDateTimeRange(AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, DateTime.Now);
        }

        public DividendGridState MakeWorkingCopy()
        {
            return new DividendGridState(this);
        }

        public ObservableDateTimeRange DateTimeRange { get; }

        #region Property - Update

        #region Property - ShowAll

        private bool _showAll;

        /// <summary>
        /// Assignment goes through the base class's SetProperty, which gets the field by reference,
        /// the new value and an expression naming this property.
        /// </summary>
        public bool ShowAll
        {
            get => _showAll;
            set => SetProperty(ref _showAll, value, () => ShowAll);
        }

        #endregion Property - ShowAll

        #endregion Property - Update
    }
}
