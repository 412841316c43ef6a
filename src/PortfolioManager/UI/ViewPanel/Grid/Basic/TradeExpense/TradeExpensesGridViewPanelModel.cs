/*
 * Stores the trade expenses grid's filter: a date range and a ShowAll flag that starts true. The
 * range runs from the user's default view start setting to the time the model is built.
 * MakeWorkingCopy passes the model to TradeExpensesViewState.
 */
using System;
using Newtonsoft.Json;
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using static PortfolioManager.Util.Binding.BindablePropertyChangedGetName;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.TradeExpense
{
    public class TradeExpensesGridViewPanelModel : SimpleBindableObject
    {
        private readonly ObservableDateTimeRange _dateTimeRange;
        private bool _showAll;

        public TradeExpensesGridViewPanelModel()
        {
            // Here the range is created first and ShowAll is set after it. The two steps are
            // independent, so their order makes no difference.
            _dateTimeRange = new ObservableDateTimeRange(
                AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, 
                DateTime.Now);
            ShowAll = true;             
        }

        /// <summary>
        /// Returns a new TradeExpensesViewState, built from this model, every time.
        /// </summary>
        public TradeExpensesViewState MakeWorkingCopy() =>
            new TradeExpensesViewState(this);
        
        /// <summary>
        /// Always the same readonly instance.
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
