/*
 * Holds the filter settings for an account grid panel: a show-all flag that starts true and a date
 * range from the user's default view start to the construction time. MakeWorkingCopy passes the
 * model to an AccountGridState constructor.
 */
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Account
{
    [ExcludeFromCodeCoverage]
    public class AccountGridViewPanelModel : SimpleBindableObject
    {
        public AccountGridViewPanelModel()
        {
            ShowAll = true;
            DateTimeRange = new ObservableDateTimeRange(AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime,
                DateTime.Now);
        }

        public AccountGridState MakeWorkingCopy()
        {
            return new AccountGridState(this);
        }

        /// <summary>
        /// Get-only, so the range object built in the constructor is the one exposed for the
        /// model's lifetime.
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
