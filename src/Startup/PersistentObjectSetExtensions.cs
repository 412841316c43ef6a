using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The unit of work a single-object view belongs to.
/// </summary>
public static class PersistentObjectSetExtensions
{
    /// <summary>
    /// The unit of work of the view's current object (null when it has none), so its changes can
    /// be committed.
    /// </summary>
    public static UnitOfWork GetUnitOfWork<T>(this IPersistentObjectSet<T> objectSet) where T : ModelObjectBase
    {
        return objectSet.Current()?.UnitOfWork;
    }
}
