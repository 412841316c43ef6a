/*
 * Disposable data session that creates XPO units of work, hands out typed object collections,
 * queries and child collections, and reports whether it has changes. A collection can be loaded
 * whole, filtered by a criteria operator, or shaped by a LINQ query over XPQuery. Listeners for
 * session events and for session-change events are added and removed through matched method pairs.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

public interface IDataSession : IDisposable
{
    UnitOfWork CreateUnitOfWork();
    bool HasChanges();
    INestedSession GetSettings();
    IObjectCollection<T> GetCollection<T>() where T : ModelObjectBase;
    /// <summary>
    /// The criteria and query delegates receive the unit of work they are built against.
    /// </summary>
    IObjectCollection<T> GetCollection<T>(Func<UnitOfWork, CriteriaOperator> criteria) where T : ModelObjectBase;
    IObjectCollection<T> GetCollection<T>(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query) where T : ModelObjectBase;
    IObjectSet<T> CreateQuery<T>(IObjectCollection<T> collection) where T : ModelObjectBase;
    IReadOnlyModelCollection<ParentObjectT, ObjectT> GetChildCollection<ParentObjectT, ObjectT>(IObjectCollection<ParentObjectT> collection, ObjectT item)
        where ParentObjectT : ModelObjectBase
        where ObjectT : ParentObjectT;
    IModelSource<ParentObjectT, ObjectT> GetChildSource<ParentObjectT, ObjectT>(IObjectCollection<ParentObjectT> collection, ObjectT item)
        where ParentObjectT : ModelObjectBase
        where ObjectT : ParentObjectT;
    void Refresh();
    void AddSessionListener(EventHandler<ValueEventArgs<IDataSession>> handler);
    void RemoveSessionListener(EventHandler<ValueEventArgs<IDataSession>> handler);
    void AddSessionChangeListener(EventHandler<ValueEventArgs<IDataSession>> handler);
    void RemoveSessionChangeListener(EventHandler<ValueEventArgs<IDataSession>> handler);
}
