/*
 * Receives Australian dividend records for a user session in three shapes: a loaded collection, an
 * updated persistent set, or the typed ID of one removed record.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public interface IAustralianDividendListener : ITradeAccountListener {
    void OnAustralianDividendsLoaded(UserSession unit, IObjectCollection<AustralianDividendObject> objs);
    void OnAustralianDividendsUpdated(UserSession context, IPersistentObjectSet<AustralianDividendObject> unit);
    void OnAustralianDividendIdRemoved(UserSession unit, TypeSafeObjectID<AustralianDividendObject> id);
}
