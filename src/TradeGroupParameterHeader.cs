/*
 * View model for a trade group parameter object, titled with a localized string looked up by
 * numeric key.
 */
using PortfolioManager.DatabaseModel.Formula;

public sealed class TradeGroupParameterHeader : ParameterObjectViewModel<TradeGroupParameterObject>
{
	public TradeGroupParameterHeader(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
		: base(editor, session, parameters)
	{
	}

	public override string Title
	{
		get
		{
			return ResourceStrings.Lookup(-467480110);
		}
	}
}
