/*
 * Holds a snapshot of an account grid panel's date range and show-all flag, taken from the model
 * once at construction and then only read.
 */
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Account;

public sealed class AccountGridState {
    private readonly ObservableDateTimeRange dateTimeRange;
    private readonly bool showAll;

    public AccountGridState(AccountGridViewPanelModel model) {
        // The range is taken through Clone() rather than by keeping the model's own instance.
        dateTimeRange = model.DateTimeRange.Clone();
        showAll = model.ShowAll;
    }

    public ObservableDateTimeRange GetDateTimeRange() {
        return dateTimeRange;
    }

    public bool GetShowAll() {
        return showAll;
    }
}
