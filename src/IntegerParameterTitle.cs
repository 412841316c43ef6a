using System;
using PortfolioManager.DatabaseModel.Formula;

public sealed class IntegerParameterTitle : FormulaParameterBinder<IntegerParameterObject>
{
	public override String Title
	{
		// The title comes from the resource strings under a fixed message identifier.
		get { return ResourceStrings.GetMessage(-467479597); }
	}
}
