/*
 * Captures the panel model's date range and show-all flag once, at construction.
 */
using PortfolioManager.Core;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.Dividend
{
    public sealed class DividendsWorkingCopy
    {
        private readonly ObservableDateTimeRange _dateTimeRange;
        private readonly bool _showAll;

        public DividendsWorkingCopy(DividendsGridViewPanelModel model)
        {
            // Uses a clone rather than the model's own range object.
            _dateTimeRange = model.DateTimeRange.Clone();
            // Later changes to the model's flag do not reach this copy.
            _showAll = model.ShowAll;
        }

        public ObservableDateTimeRange DateTimeRange()
        {
            return _dateTimeRange;
        }

        public bool ShowAll()
        {
            return _showAll;
        }
    }
}
