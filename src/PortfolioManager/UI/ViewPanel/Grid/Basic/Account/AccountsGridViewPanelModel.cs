/*
 * Keeps a show-all flag and a date range for an accounts grid panel, and hands itself to an
 * AccountWorkingCopy constructor when MakeWorkingCopy is called. The constructor builds the range
 * first, from the user's default view start to the current time, then sets ShowAll to true through
 * its setter.
 */
using PortfolioManager.Util.Binding;
using System;
using System.Diagnostics.CodeAnalysis;
using PortfolioManager.Core;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Account
{
    [ExcludeFromCodeCoverage]
    public class AccountsGridViewPanelModel : SimpleBindableObject
    {
        #region Property - Update

        #region Property - ShowAll

        private bool _showAll;

        public AccountsGridViewPanelModel()
        {
            DateTimeRange=new ObservableDateTimeRange(AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, DateTime.Now);
            ShowAll = true;
        }

        public AccountWorkingCopy MakeWorkingCopy()
        {
            return new AccountWorkingCopy(this);
        }

        public ObservableDateTimeRange DateTimeRange { get; }

        public bool ShowAll
        {
            get => _showAll;
            set => SetProperty(ref _showAll, value, () => ShowAll);
        }

        #endregion Property - ShowAll

        #endregion Property - Update
    }
}
