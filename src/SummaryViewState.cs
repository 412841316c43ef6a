/*
 * Captures a summary view panel model's settings when constructed: quote type, trade filter mode,
 * date range and show-all flag. Later changes to the model's plain fields do not reach the stored
 * values.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.ViewPanel.Summary;
using PortfolioManager.UI.ViewPanel.Summary.SummaryDetailNode;

public sealed class SummaryViewState
{
	private readonly TickerQuotesType tickerQuotesType;
	private readonly TradeFilterModeType tradeFilterMode;
	private readonly ObservableDateTimeRange dateTimeRange;
	private readonly bool showAll;

	public SummaryViewState(SummaryViewPanelModel model)
	{
		tickerQuotesType = model.TickerQuotesType;
		tradeFilterMode = model.TradeFilterModeType;
		// Stores the result of Clone() rather than the model's own range instance.
		dateTimeRange = model.DateTimeRange.Clone();
		showAll = model.ShowAll;
	}

	public TickerQuotesType GetTickerQuotesType()
	{
		return tickerQuotesType;
	}

	public TradeFilterModeType GetTradeFilterMode()
	{
		return tradeFilterMode;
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
