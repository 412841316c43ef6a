using System;

using PortfolioManager.DatabaseModel.Formula;

public sealed class CurrencyParameterDescriptor2 : FormulaParameterBinder<CurrencyParameterObject> {
	public CurrencyParameterDescriptor2(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
		: base(scope, session, parameters)
	{
	}

	/// <summary>
	/// The title comes from the resource table.
	/// </summary>
	public override String Title => ResourceStrings.Lookup(-467479954);
}
