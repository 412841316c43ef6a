using PortfolioManager.DatabaseModel.Formula;

public sealed class StringParameterViewModel : FormulaParameterBinder<StringParameterObject>
{
	public StringParameterViewModel(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
		: base(scope, session, parameters)
	{
	}

	/// <summary>
	/// The title comes from the resource table by numeric key.
	/// </summary>
	public override string Title => ResourceStrings.Lookup(-467479556);
}
