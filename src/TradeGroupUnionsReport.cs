using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Report view model over the FIFO position parameters; the title is returned as a fixed key.
/// </summary>
public sealed class TradeGroupUnionsReport : ParameterObjectViewModel<TradeGroupUnionsParameterObject>
{
	public TradeGroupUnionsReport(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
		: base(editor, session, parameters)
	{
	}

	public override string Title
	{
		get
		{
			return "portfoliopostionfifo";
		}
	}
}
