using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Base of the stored-record collections: it answers IObjectCollection through the members a
/// collection implements and keeps the created, changed and deleted listeners, which the
/// collection notifies as its session deletes, inserts and updates records.
/// </summary>
public abstract class PortfolioCollectionBase<T> : IObjectCollection<T> where T : ModelObjectBase
{
    private EventHandler<ValueEventArgs<T>> createdHandlers;
    private EventHandler<ValueEventArgs<T>> changedHandlers;
    private EventHandler<ValueEventArgs<T>> deletedHandlers;

    #region Members of a collection

    public abstract IReadOnlyDictionary<Type, ObjectFactory<T>> ModelStateFindObjectByTypeSource { get; }

    public abstract IObjectLoader<T> GetQuery();

    /// <summary>
    /// Deletes every record now in the collection.
    /// </summary>
    public abstract void ReloadAll();

    /// <summary>
    /// Deletes the given records.
    /// </summary>
    public abstract void RefreshItems(IEnumerable<T> items);

    /// <summary>
    /// Deletes the record.
    /// </summary>
    public abstract void RefreshItem(T dmObj);

    public abstract void RegisterFactory(Type type, ObjectFactory<T> findObjectMethod);

    public abstract void RegisterFactory(Type type, ObjectListFactory<T> findObjectMethod);

    public abstract SubT Create<SubT>(params object[] keys) where SubT : T;

    /// <summary>
    /// Takes the record out of the list without deleting it; true when it was there.
    /// </summary>
    public abstract bool Contains(T dmObj);

    public abstract void Attach(T dmObj);

    public abstract bool IsTracked(T dmObj);

    public abstract void Reset();

    public abstract void Reset(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query);

    public abstract void Reset(Func<UnitOfWork, CriteriaOperator> query);

    public abstract void Reset(IObjectLoader<T> loader);

    public abstract void ApplyFilter(Func<UnitOfWork, CriteriaOperator> query);

    public abstract void ApplyFilter(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query);

    public abstract void ApplyFilter(IObjectLoader<T> loader);

    public abstract void ApplySort(string propertyName, ListSortDirection direction);

    public abstract void ApplySort(PropertyDescriptor prop, ListSortDirection direction);

    public abstract void ApplySort(Comparison<T> comparison);

    /// <summary>
    /// Drops the sort, so the records show in the order they were loaded.
    /// </summary>
    public abstract void Rebuild();

    /// <summary>
    /// The records, loaded on first read.
    /// </summary>
    public abstract ReadOnlyCustomBindingList<T> DatabaseModelObjectCollection { get; }

    /// <summary>
    /// The records as they stand, without loading them.
    /// </summary>
    public abstract ReadOnlyCustomBindingList<T> DatabaseModelObjectCollectionSource { get; }

    public abstract IDataSession PortfolioManagerState { get; }

    #endregion

    #region Notifications

    // As every source and listener of IObjectEvents has it, the created list carries deletions,
    // the changed list first saves of new records and the deleted list saves of stored ones.

    /// <summary>
    /// A record of the collection is being deleted.
    /// </summary>
    protected void OnInterestedAssociateObjectManipulation(T dmObj)
    {
        createdHandlers?.Invoke(this, new ValueEventArgs<T>(dmObj));
    }

    /// <summary>
    /// A new record of the collection was saved for the first time.
    /// </summary>
    protected void OnNewInterestedAssociateCascadeDeleted(T dmObj)
    {
        changedHandlers?.Invoke(this, new ValueEventArgs<T>(dmObj));
    }

    /// <summary>
    /// A stored record of the collection was saved again.
    /// </summary>
    protected void OnInterestedAssociateCascadeDeleted(T dmObj)
    {
        deletedHandlers?.Invoke(this, new ValueEventArgs<T>(dmObj));
    }

    #endregion

    #region IObjectCollection

    public IReadOnlyDictionary<Type, ObjectFactory<T>> GetFactories() => ModelStateFindObjectByTypeSource;

    public IObjectLoader<T> GetLoader() => GetQuery();

    public void Load()
    {
        // Reading the list loads it when it is not loaded yet.
        _ = DatabaseModelObjectCollection;
    }

    public void Add(T item) => Attach(item);

    /// <summary>
    /// Deletes the records: the interface's list member is the list form of Remove.
    /// </summary>
    public void Add(IEnumerable<T> items) => RefreshItems(items);

    bool IObjectCollection<T>.Contains(T item) => IsTracked(item);

    /// <summary>
    /// Deletes the record; the deletion takes it out of the list.
    /// </summary>
    public void Remove(T item) => RefreshItem(item);

    public bool CanRemove(T item) => IsTracked(item);

    public void RegisterCollection(Type type, ObjectFactory<T> factory) => RegisterFactory(type, factory);

    public void RegisterCollection(Type type, ObjectListFactory<T> factory) => RegisterFactory(type, factory);

    public SubT GetByKeys<SubT>(object[] keys) where SubT : T => Create<SubT>(keys);

    public void Refresh() => Reset();

    public void Refresh(Func<UnitOfWork, CriteriaOperator> criteria) => Reset(criteria);

    public void Refresh(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query) => Reset(query);

    public void Refresh(IObjectLoader<T> loader) => Reset(loader);

    public void Sort(string propertyName, ListSortDirection direction) => ApplySort(propertyName, direction);

    public void Sort(PropertyDescriptor property, ListSortDirection direction) => ApplySort(property, direction);

    public void Sort(Comparison<T> comparison) => ApplySort(comparison);

    public void Clear() => Rebuild();

    #endregion

    #region IObjectEvents

    public void AddCreatedHandler(EventHandler<ValueEventArgs<T>> handler) => createdHandlers += handler;

    public void RemoveCreatedHandler(EventHandler<ValueEventArgs<T>> handler) => createdHandlers -= handler;

    public void AddChangedHandler(EventHandler<ValueEventArgs<T>> handler) => changedHandlers += handler;

    public void RemoveChangedHandler(EventHandler<ValueEventArgs<T>> handler) => changedHandlers -= handler;

    public void AddDeletedHandler(EventHandler<ValueEventArgs<T>> handler) => deletedHandlers += handler;

    public void RemoveDeletedHandler(EventHandler<ValueEventArgs<T>> handler) => deletedHandlers -= handler;

    public IDataSession GetSession() => PortfolioManagerState;

    #endregion
}
