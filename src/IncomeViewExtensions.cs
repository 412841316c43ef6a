using PortfolioManager.DatabaseModel;

public static class IncomeViewExtensions
{
    /// <summary>
    /// Loads one income object's payouts into the view, then submits the data layer.
    /// </summary>
    public static void ShowPayouts<ViewT>(IEditorHost<ViewT> controllor, IncomeBaseObject incomeObject) where ViewT : ITradeAccountListener
    {
        IncomePayoutCollection model = new IncomePayoutCollection(controllor.This.Session.GetSession(), false, incomeObject);

        IObjectSet<PayoutObject> payoutObject = model.QueryPayouts();
        controllor.This.View.OnPayoutsLoaded(controllor.This.PortfolioManagerState, payoutObject);
        // Submit comes after the view callback, so anything the callback changes in the data layer
        // goes in this submit.
        controllor.This.Session.GetSession().Refresh();
    }

    /// <summary>
    /// Same sequence for open trades, which are also scoped to the session user.
    /// </summary>
    public static void ShowOpenTrades<ViewT>(IEditorHost<ViewT> controllor, IncomeBaseObject incomeObject) where ViewT : ITradeAccountListener
    {
        OpenTradeQueries model = new OpenTradeQueries(controllor.This.Session.GetSession(), false, controllor.This.Session.UserObject, incomeObject);
        IObjectSet<OpenTradeBaseObject> openTradeObject = model.CreateOpenTradeQuery();
        controllor.This.View.OnOpenTradesLoaded(controllor.This.PortfolioManagerState, openTradeObject);
        controllor.This.Session.GetSession().Refresh();
    }
}
