using PortfolioManager.DatabaseModel.Formula;

public sealed class TradeGroupParameterHeader : ParameterObjectViewModel<TradeGroupParameterObject>
{
	public override string Title
	{
		get
		{
			return ResourceStrings.Lookup(-467480110);
		}
	}
}
