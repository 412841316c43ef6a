/*
 * Gives currency parameters an editor view model whose title comes from the currencies resource
 * string; every other behaviour comes from the generic base.
 */
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Properties;

public class CurrencyParameterDescriptor : ParameterObjectViewModel<CurrencyParameterObject>
{
	public CurrencyParameterDescriptor(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
		: base(editor, session, parameters)
	{
	}

	public override string Title => MiscResources.Currencies;
}
