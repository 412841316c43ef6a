using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Payouts and reinvestments of one trust distribution.
/// </summary>
public sealed class EditTrustDistributionDistributions : IncomePayoutEditorBase<ITrustDistributionView>
{
    public EditTrustDistributionDistributions(ITrustDistributionView view, UserSession userSession, TypeSafeObjectID<TrustDistributionObject> trustDistributionObjectID)
        : base(view, userSession, trustDistributionObjectID.ConvertTo<IncomeBaseObject>())
    {
    }

    public override string Title => ResourceStrings.Lookup(-467433201);
}
