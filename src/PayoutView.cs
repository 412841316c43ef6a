using PortfolioManager.DatabaseModel;

/// <summary>
/// Payout page showing the given payout set, opened on its current item.
/// </summary>
public sealed class PayoutView : PayoutViewModelBase<ReportContext>
{
    readonly IPersistentObjectSet<PayoutObject> _payoutObjects;
    readonly ModelChangeLogger<PayoutObject> _payoutChangeLogger;

    public PayoutView(ReportContext context, UserSession session, IPersistentObjectSet<PayoutObject> payoutObjects)
        : base(context, session, payoutObjects.GetSession(), payoutObjects.Current())
    {
        _payoutObjects = payoutObjects;
        // Creates a change logger bound to the session user for this payout set. It is kept in a
        // field and never read in this class.
        _payoutChangeLogger = IncomePayoutCollection.CreateUserPayoutSet(Session.UserObject, _payoutObjects);
    }

    public override string Title
    {
        get
        {
            return ResourceStrings.Lookup(-467478729);
        }
    }
}
