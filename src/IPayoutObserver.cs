/*
 * View and reference-data listener told, for each user session, when payouts are added or removed,
 * open trades are added, or open share trades are removed.
 */
using PortfolioManager.DatabaseModel;

public interface IPayoutObserver : IReferenceDataListener, IView
{
    void OnPayoutsAdded(UserSession session, IObjectCollection<PayoutObject> payouts);
    void OnPayoutsRemoved(UserSession session, IPersistentObjectSet<PayoutObject> payouts);
    void OnOpenTradesAdded(UserSession session, IObjectCollection<OpenTradeBaseObject> trades);
    void OnOpenShareTradesRemoved(UserSession session, IPersistentObjectSet<OpenShareTradeObject> trades);
}
