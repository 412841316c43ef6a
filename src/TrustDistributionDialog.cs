using PortfolioManager.DatabaseModel;

public sealed class TrustDistributionDialog : IncomeWindowViewModel<ITrustDistributionOwner>
{
	private readonly IPersistentObjectSet<TrustDistributionObject> _distributions;
	private readonly ModelChangeLogger<TrustDistributionObject> _changeLogger;

	/// <summary>
	/// The base class takes the current items and selection from the set before the fields below
	/// are assigned.
	/// </summary>
	public TrustDistributionDialog(ITrustDistributionOwner owner, UserSession session, IPersistentObjectSet<TrustDistributionObject> distributions)
		: base(owner, session, distributions.GetSession(), distributions.Current())
	{
		_distributions = distributions;
		// This uses the Session the base constructor has just set, so it has to come after the
		// base call.
		_changeLogger = TrustDistributionLoader.CreateQuery(Session.UserObject, _distributions);
	}

	public override string Title => ResourceStrings.Lookup(-467479355);
}
