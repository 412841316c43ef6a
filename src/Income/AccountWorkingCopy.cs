using JetBrains.Annotations;
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Account;

/// <summary>
/// Copies the accounts grid model's date range and ShowAll flag when a load starts, so later
/// changes to the model do not alter the load in progress.
/// </summary>
public sealed class AccountWorkingCopy
{
    private readonly ObservableDateTimeRange dateTimeRange;
    private readonly bool showAll;

    public AccountWorkingCopy([NotNull] AccountsGridViewPanelModel model)
    {
        // Cloning keeps this copy apart from the model's live range.
        dateTimeRange = model.DateTimeRange.Clone();
        showAll = model.ShowAll;
    }

    /// <summary>
    /// True when every row is shown, so the date range does not restrict the load.
    /// </summary>
    public bool IsNotValid()
    {
        return showAll;
    }

    public ObservableDateTimeRange GetViewPanelModel()
    {
        return dateTimeRange;
    }
}
