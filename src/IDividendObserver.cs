/*
 * View that listens to trade accounts and reference data and is told, for each user session, when
 * dividends are added or removed, or when a dividend ID is removed.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public interface IDividendObserver : ITradeAccountListener, IReferenceDataListener, IView
{
    void OnDividendsAdded(UserSession session, IObjectCollection<DividendObject> dividends);
    void OnDividendsRemoved(UserSession session, IPersistentObjectSet<DividendObject> dividends);
    void OnDividendIdsRemoved(UserSession session, TypeSafeObjectID<DividendObject> dividendId);
}
