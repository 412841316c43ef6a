/*
 * Reference-data view told per user session when currency conversion maps are loaded as a
 * collection, updated as a persistent set, or removed by typed ID.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public interface ICurrencyConversionMapListener : IReferenceDataListener, IView {
    void OnCurrencyConversionMapsLoaded(UserSession unit, IObjectCollection<CurrencyConversionMapObject> objs);
    void OnCurrencyConversionMapsUpdated(UserSession unit, IPersistentObjectSet<CurrencyConversionMapObject> context);
    void OnCurrencyConversionMapIdRemoved(UserSession unit, TypeSafeObjectID<CurrencyConversionMapObject> id);
}
