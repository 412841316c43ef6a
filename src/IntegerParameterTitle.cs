/*
 * Binds integer formula parameters through the FormulaParameterBinder base, adding only a fixed
 * title read from the resource strings.
 */
using System;
using PortfolioManager.DatabaseModel.Formula;

public sealed class IntegerParameterTitle : FormulaParameterBinder<IntegerParameterObject>
{
	public IntegerParameterTitle(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
		: base(scope, session, parameters)
	{
	}

	public override String Title
	{
		get { return ResourceStrings.GetMessage(-467479597); }
	}
}
