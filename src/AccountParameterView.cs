/*
 * Parameter editor view model for AccountParameterObject items; it passes all construction
 * arguments unchanged to the base view model.
 */
using PortfolioManager.DatabaseModel.Formula;

public sealed class AccountParameterView : ParameterObjectViewModel<AccountParameterObject>
{
	public AccountParameterView(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
		: base(editor, session, parameters)
	{
	}

	/// <summary>
	/// The title is looked up in the resource table on every read, not cached.
	/// </summary>
	public override string Title => ResourceStrings.Lookup(-467480342);
}
