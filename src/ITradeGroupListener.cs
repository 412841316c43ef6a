/*
 * Reference-data view told per session when trade groups load as a collection or update as a
 * persistent set.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

public interface ITradeGroupListener : IReferenceDataListener, IView {
    void OnTradeGroupsLoaded(UserSession unit, IObjectCollection<TradeGroupUnionObject> objs);
    void OnTradeGroupsUpdated(UserSession context, IPersistentObjectSet<TradeGroupUnionObject> unit);
}
