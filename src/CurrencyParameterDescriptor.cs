using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Properties;

public class CurrencyParameterDescriptor : ParameterObjectViewModel<CurrencyParameterObject>
{
	/// <summary>
	/// Title comes from the resource table, so it follows the UI culture.
	/// </summary>
	public override string Title => MiscResources.Currencies;
}
