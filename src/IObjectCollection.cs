/*
 * Observable, loadable collection of model objects of type T, backed by XPO units of work and
 * exposed for binding through a read-only list. Items arrive through Load, Add or Refresh; Refresh
 * and ApplyFilter each accept a criteria delegate, a LINQ query delegate or an object loader.
 * Object and list factories are registered per type, GetByKeys returns one item as subtype SubT
 * from its key values, and sorting works by property name, property descriptor or comparison.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

public interface IObjectCollection<T> : IObjectEvents<T> where T : ModelObjectBase
{
    IReadOnlyDictionary<Type, ObjectFactory<T>> GetFactories();
    IObjectLoader<T> GetLoader();
    void Load();
    void Add(T item);
    void Add(IEnumerable<T> items);
    bool Contains(T item);
    void Remove(T item);
    bool CanRemove(T item);
    void RegisterCollection(Type type, ObjectFactory<T> factory);
    void RegisterCollection(Type type, ObjectListFactory<T> factory);
    SubT GetByKeys<SubT>(params object[] keys) where SubT : T;
    void Refresh();
    void Refresh(Func<UnitOfWork, CriteriaOperator> criteria);
    void Refresh(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query);
    void Refresh(IObjectLoader<T> loader);
    void ApplyFilter(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query);
    void ApplyFilter(Func<UnitOfWork, CriteriaOperator> criteria);
    void ApplyFilter(IObjectLoader<T> loader);
    void Sort(string propertyName, ListSortDirection direction);
    void Sort(PropertyDescriptor property, ListSortDirection direction);
    void Sort(Comparison<T> comparison);
    void Clear();
    ReadOnlyCustomBindingList<T> DatabaseModelObjectCollection { get; }
}
