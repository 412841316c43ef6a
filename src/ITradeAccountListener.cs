/*
 * Reference-data view told per session of loaded payouts and open trades, and able to look up an
 * account for a session and data session with a bool result.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

public interface ITradeAccountListener : IReferenceDataListener, IView {
    void OnPayoutsLoaded(UserSession unit, IObjectCollection<PayoutObject> objs);
    void OnOpenTradesLoaded(UserSession unit, IObjectCollection<OpenTradeBaseObject> objs);
    bool TryGetAccount(UserSession context, IDataSession session, out AccountObject atts);
}
