using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

/// <summary>
/// A collection handed out for editing: it works on the records of the collection it wraps and
/// carries a nested scope of its own, in which the editor changes copies of those records before
/// committing them into the collection's session.
/// </summary>
public sealed class FilteredCollection<T> : IObjectSet<T> where T : ModelObjectBase
{
    private readonly INestedSession scope;
    private readonly IObjectCollection<T> collection;

    public FilteredCollection(INestedSession scope, IObjectCollection<T> collection)
    {
        this.scope = scope;
        this.collection = collection;
    }

    public INestedSession OpenNestedSession() => scope;

    public IObjectCollection<T> GetCollection() => collection;

    public IReadOnlyDictionary<Type, ObjectFactory<T>> GetFactories() => collection.GetFactories();

    public IObjectLoader<T> GetLoader() => collection.GetLoader();

    public void Load() => collection.Load();

    public void Add(T item) => collection.Add(item);

    public void Add(IEnumerable<T> items) => collection.Add(items);

    public bool Contains(T item) => collection.Contains(item);

    public void Remove(T item) => collection.Remove(item);

    public bool CanRemove(T item) => collection.CanRemove(item);

    public void RegisterCollection(Type type, ObjectFactory<T> factory) => collection.RegisterCollection(type, factory);

    public void RegisterCollection(Type type, ObjectListFactory<T> factory) => collection.RegisterCollection(type, factory);

    public SubT GetByKeys<SubT>(object[] keys) where SubT : T => collection.GetByKeys<SubT>(keys);

    public void Refresh() => collection.Refresh();

    public void Refresh(Func<UnitOfWork, CriteriaOperator> criteria) => collection.Refresh(criteria);

    public void Refresh(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query) => collection.Refresh(query);

    public void Refresh(IObjectLoader<T> loader) => collection.Refresh(loader);

    public void ApplyFilter(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query) => collection.ApplyFilter(query);

    public void ApplyFilter(Func<UnitOfWork, CriteriaOperator> criteria) => collection.ApplyFilter(criteria);

    public void ApplyFilter(IObjectLoader<T> loader) => collection.ApplyFilter(loader);

    public void Sort(string propertyName, ListSortDirection direction) => collection.Sort(propertyName, direction);

    public void Sort(PropertyDescriptor property, ListSortDirection direction) => collection.Sort(property, direction);

    public void Sort(Comparison<T> comparison) => collection.Sort(comparison);

    public void Clear() => collection.Clear();

    public ReadOnlyCustomBindingList<T> DatabaseModelObjectCollection => collection.DatabaseModelObjectCollection;

    public void AddCreatedHandler(EventHandler<ValueEventArgs<T>> handler) => collection.AddCreatedHandler(handler);

    public void RemoveCreatedHandler(EventHandler<ValueEventArgs<T>> handler) => collection.RemoveCreatedHandler(handler);

    public void AddChangedHandler(EventHandler<ValueEventArgs<T>> handler) => collection.AddChangedHandler(handler);

    public void RemoveChangedHandler(EventHandler<ValueEventArgs<T>> handler) => collection.RemoveChangedHandler(handler);

    public void AddDeletedHandler(EventHandler<ValueEventArgs<T>> handler) => collection.AddDeletedHandler(handler);

    public void RemoveDeletedHandler(EventHandler<ValueEventArgs<T>> handler) => collection.RemoveDeletedHandler(handler);

    public IDataSession GetSession() => collection.GetSession();
}
