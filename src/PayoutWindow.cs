using System;
using PortfolioManager.DatabaseModel;

public sealed class PayoutWindow : PayoutViewModelBase<INewPayoutView>
{
    private readonly IObjectCollection<PayoutObject> payouts;
    private readonly ModelChangeLogger<PayoutObject> changeLogger;

    /// <summary>
    /// The base receives the payout looked up with an empty key list. The amount is computed last,
    /// after the default account is applied.
    /// </summary>
    public PayoutWindow(INewPayoutView context, UserSession session, IObjectCollection<PayoutObject> payouts)
        : base(context, session, payouts.GetSession(), GetFirstPayout(payouts))
    {
        this.payouts = payouts;
        changeLogger = IncomePayoutCollection.CreateUserPayoutSet(Session.UserObject, payouts);
        PayoutLinkHelper.ApplyDefaultAccount<INewPayoutView>(this);
        ComputeAmount();
    }

    public override string Title
    {
        get { return ResourceStrings.Lookup(-467479103); }
    }

    /// <summary>
    /// Static because it runs in the base-constructor call, before this instance's fields are set.
    /// </summary>
    private static PayoutObject GetFirstPayout(IObjectCollection<PayoutObject> payouts)
    {
        return payouts.GetByKeys<PayoutObject>(Array.Empty<object>());
    }
}
