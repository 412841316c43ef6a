/*
 * A view model for one instrument formula that passes the set's session and current object to its
 * base. It also builds a change logger from the user, the set, the formula object and the formula
 * service's parameters.
 */
using PortfolioManager.DatabaseModel;

public sealed class InstrumentFormulaViewModel : OutputFieldFormulaViewModel<FormulaListHost>
{
	private readonly IPersistentObjectSet<InstrumentFormulaObject> _formulaObjects;
	private readonly ModelChangeLogger<InstrumentFormulaObject> _changeLogger;

	public InstrumentFormulaViewModel(FormulaListHost host, UserSession userSession, IPersistentObjectSet<InstrumentFormulaObject> formulaObjects)
		: base(host, userSession, formulaObjects.GetSession(), formulaObjects.Current())
	{
		_formulaObjects = formulaObjects;
		_changeLogger = InstrumentFormulaStore.CreateFormulaRecord(Session.UserObject, _formulaObjects, InstrumentFormulaObject, GetFormulaService().GetParameters());
	}

	public override string Title
	{
		get
		{
			return ResourceStrings.Lookup(-467479281);
		}
	}
}
