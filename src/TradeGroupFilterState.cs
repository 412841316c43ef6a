/*
 * Captures a grid panel model's date range (through Clone) and its show-all flag at construction
 * and hands them back through getters; both fields are set only in the constructor.
 */
using JetBrains.Annotations;
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.TradeGroupUnion;

public sealed class TradeGroupFilterState {
    private readonly ObservableDateTimeRange dateTimeRange;
    private readonly bool showAll;

    public TradeGroupFilterState([NotNull] TradeGroupUnionsGridViewPanelModel model) {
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
