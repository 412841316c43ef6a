/*
 * Trade-account listener told per session of trust distributions loaded, updated, removed by typed
 * ID, or saved; it also lists IReferenceDataListener and IView, which ITradeAccountListener
 * already brings in.
 */
using System.Collections.Generic;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public interface ITrustDistributionListener : ITradeAccountListener, IReferenceDataListener, IView {
    void OnTrustDistributionsLoaded(UserSession unit, IObjectCollection<TrustDistributionObject> objs);
    void OnTrustDistributionsUpdated(UserSession unit, IPersistentObjectSet<TrustDistributionObject> context);
    void OnTrustDistributionIdRemoved(UserSession unit, TypeSafeObjectID<TrustDistributionObject> id);
    /// <summary>
    /// Saves arrive as a sequence of persistent sets rather than as a single set.
    /// </summary>
    void OnTrustDistributionsSaved(UserSession unit, IEnumerable<IPersistentObjectSet<TrustDistributionObject>> contexts);
}
