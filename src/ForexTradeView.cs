using PortfolioManager.DatabaseModel;

public sealed class ForexTradeView : OpenMarginTradeWrapper
{
	public ForexTradeView(OpenForexTradeObject openForexTradeObject) : base(openForexTradeObject)
	{
	}

	/// <summary>
	/// The cast throws if the wrapped trade object is not an OpenForexTradeObject.
	/// </summary>
	public OpenForexTradeObject OpenForexTradeObject => (OpenForexTradeObject)OpenMarginTradeBaseObject;

	public decimal LotSize => OpenForexTradeObject.LotSize;
}
