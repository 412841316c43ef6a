/*
 * Keeps the filters of a trade expense grid panel: ShowAll, which starts true, and a date range
 * from the user's default view start to the time the model is created. MakeWorkingCopy hands the
 * model to a TradeExpenseFilterState constructor, which chooses what to take from it.
 */
using PortfolioManager.Core;
using PortfolioManager.Scraper.Model;
using PortfolioManager.Util.Binding;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Custom
{
    [ExcludeFromCodeCoverage]
    public class CustomTradeExpenseGridViewPanelModel : SimpleBindableObject
    {

        public CustomTradeExpenseGridViewPanelModel()
        {
            ShowAll = true;
            DateTimeRange = new ObservableDateTimeRange(AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, DateTime.Now);
    }

        public TradeExpenseFilterState MakeWorkingCopy()
        {
            return new TradeExpenseFilterState(this);
        }

        public ObservableDateTimeRange DateTimeRange { get;  }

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
