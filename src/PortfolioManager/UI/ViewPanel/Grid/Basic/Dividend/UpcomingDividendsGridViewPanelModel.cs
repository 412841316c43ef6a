/*
 * Carries a single filter flag for the upcoming dividends grid. MakeWorkingCopy wraps the model in
 * an UpcomingDividendsFilter.
 */
using Newtonsoft.Json;
using PortfolioManager.Util.Binding;
using static PortfolioManager.Util.Binding.BindablePropertyChangedGetName;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Dividend
{
    public class UpcomingDividendsGridViewPanelModel : SimpleBindableObject
    {
        /// <summary>
        /// There is no constructor, so this starts as false.
        /// </summary>
        private bool _showOnlyApplicable;

        /// <summary>
        /// Returns a new UpcomingDividendsFilter, built from this model, on each call.
        /// </summary>
        public UpcomingDividendsFilter MakeWorkingCopy() =>
            new UpcomingDividendsFilter(this);

        public bool ShowOnlyApplicable
        {
            get => _showOnlyApplicable;
            set => SetProperty(ref _showOnlyApplicable, value,
                () => ShowOnlyApplicable);
        }
    }
}
