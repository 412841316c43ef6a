/*
 * Wraps the trading notes of a trade as a filterable list of business models. The opening-trade
 * and closing-trade constructors pass their TradingNoteObjects to the general constructor, which
 * maps each note through the business model cache.
 */
using PortfolioManager.BusinessModel;

public sealed class TradingNoteList : FilterableBusinessModelList<TradingNoteModel>
{
	public TradingNoteList(IBusinessModelState businessModelState, PortfolioManager.DatabaseModel.OpenTradeBaseObject openTradeBaseObject)
		: this(businessModelState, openTradeBaseObject.TradingNoteObjects)
	{
	}

	public TradingNoteList(IBusinessModelState businessModelState, PortfolioManager.DatabaseModel.CloseTradeBaseObject closeTradeBaseObject)
		: this(businessModelState, closeTradeBaseObject.TradingNoteObjects)
	{
	}

	/// <summary>
	/// Holds the cached business models of the given notes.
	/// </summary>
	public TradingNoteList(IBusinessModelState businessModelState, System.Collections.Generic.IEnumerable<PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject> tradingNoteObjects)
		: base(businessModelState)
	{
		// ToList runs the cache lookups at once, one per note, so the list holds fixed models
		// rather than a query that would hit the cache on each enumeration.
		AddBusinessModelRange(System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(tradingNoteObjects, o => businessModelState.BusinessModelCache.GetTradingNote(businessModelState, o))));
	}

	private void SetFilterCollectionOnly()
	{
	}
}
