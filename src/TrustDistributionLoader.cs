using PortfolioManager.DatabaseModel;

public sealed class TrustDistributionLoader : IncomeCollection<TrustDistributionObject, TrustDistributionObject>
{
    public static ModelChangeLogger<TrustDistributionObject> CreateQuery(UserObject user, IObjectEvents<TrustDistributionObject> objectEvents) => new ModelChangeLogger<TrustDistributionObject>(user, false, ResourceStrings.Lookup(-467433201), objectEvents);
}
