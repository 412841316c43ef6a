/*
 * Income collection for trust distribution records of one user. New records are built through the
 * constructor that takes the user, and CreateQuery builds a change logger titled from the resource
 * string table.
 */
using PortfolioManager.DatabaseModel;

public sealed class TrustDistributionLoader : IncomeCollection<TrustDistributionObject, TrustDistributionObject>
{
    public TrustDistributionLoader(IDataSession session, bool editMode, UserObject user) : base(session, editMode, user, u => new TrustDistributionObject(u)) { }

    public static ModelChangeLogger<TrustDistributionObject> CreateQuery(UserObject user, IObjectEvents<TrustDistributionObject> objectEvents) => new ModelChangeLogger<TrustDistributionObject>(user, false, ResourceStrings.Lookup(-467433201), objectEvents);
}
