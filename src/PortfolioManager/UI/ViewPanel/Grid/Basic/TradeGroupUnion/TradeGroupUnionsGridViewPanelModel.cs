/*
 * Holds the trade group unions grid's filter: a ShowAll flag that starts true and a date range.
 * The range spans from the user's default view start setting to the moment of construction.
 * MakeWorkingCopy passes the model to a TradeGroupFilterState constructor.
 */
using System;
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using Newtonsoft.Json;
using static PortfolioManager.Util.Binding.BindablePropertyChangedGetName;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.TradeGroupUnion
{
    public class TradeGroupUnionsGridViewPanelModel : SimpleBindableObject
    {
        /// <summary>
        /// Readonly, so bindings to DateTimeRange keep seeing the same object.
        /// </summary>
        private readonly ObservableDateTimeRange _dateTimeRange;
        private bool _showAll;

        public TradeGroupUnionsGridViewPanelModel()
        {
            ShowAll = true;             
            // The start comes from the user's settings store, and the end is the moment this model
            // is built.
            _dateTimeRange = new ObservableDateTimeRange(
                AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, 
                DateTime.Now);
        }
        
        /// <summary>
        /// A new TradeGroupFilterState is created from this model on every call.
        /// </summary>
        public TradeGroupFilterState MakeWorkingCopy() =>
            new TradeGroupFilterState(this);
        
        public ObservableDateTimeRange DateTimeRange => _dateTimeRange;

        public bool ShowAll
        {
            get => _showAll;
            set => SetProperty(ref _showAll, value,
                () => ShowAll);
        }
    }
}
