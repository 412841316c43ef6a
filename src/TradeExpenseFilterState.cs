/*
 * Keeps the date range and show-all setting read from a trade expense grid panel model when it is
 * built.
 */
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Custom;

public sealed class TradeExpenseFilterState
{
	private readonly ObservableDateTimeRange dateTimeRange;

	private readonly bool showAll;

	/// <summary>
	/// ShowAll is read once here, so later changes on the model aren't reflected.
	/// </summary>
	public TradeExpenseFilterState(CustomTradeExpenseGridViewPanelModel model)
	{
		dateTimeRange = model.DateTimeRange.Clone();
		showAll = model.ShowAll;
	}

	public ObservableDateTimeRange GetDateTimeRange()
	{
		return dateTimeRange;
	}

	public bool GetShowAll()
	{
		return showAll;
	}
}
