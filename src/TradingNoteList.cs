public sealed class TradingNoteList : FilterableBusinessModelList<TradingNoteViewModel2>
{
	/// <summary>
	/// Empty body: this list sets up no filters of its own.
	/// </summary>
	private void SetFilterCollectionOnly()
	{
	}
}
