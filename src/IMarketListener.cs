/*
 * Reference-data view told per session of markets loaded as a collection or updated as a
 * persistent set.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

public interface IMarketListener : IReferenceDataListener, IView {
    /// <summary>
    /// This overload adds a session to the session-less OnMarketsLoaded inherited from
    /// IReferenceDataListener.
    /// </summary>
    void OnMarketsLoaded(UserSession unit, IObjectCollection<MarketObject> objs);
    void OnMarketsUpdated(UserSession context, IPersistentObjectSet<MarketObject> unit);
}
