using System;

using PortfolioManager.DatabaseModel.Formula;

public sealed class EditCurrencyParameterViewModel : FormulaParameterBinder<CurrencyParameterObject> {
	public EditCurrencyParameterViewModel(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
		: base(scope, session, parameters)
	{
	}

	/// <summary>
	/// The title comes from the resource table.
	/// </summary>
	public override String Title => ResourceStrings.Lookup(-467479954);
}
