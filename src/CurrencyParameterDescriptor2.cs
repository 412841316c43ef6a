using System;

using PortfolioManager.DatabaseModel.Formula;

public sealed class CurrencyParameterDescriptor2 : FormulaParameterBinder<CurrencyParameterObject> {
	/// <summary>
	/// The title comes from the resource table.
	/// </summary>
	public override String Title => ResourceStrings.Lookup(-467479954);
}
