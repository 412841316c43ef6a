/*
 * Declares data-access contracts over ModelObjectBase types: subscription to created, changed and
 * deleted events, a refreshable set with a current object, an object set that can open a nested
 * session, a dirty check, and factory delegates that build objects inside a UnitOfWork.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

public interface IObjectEvents<T> where T : ModelObjectBase
{
    void AddCreatedHandler( EventHandler<ValueEventArgs<T>> handler );
    void RemoveCreatedHandler( EventHandler<ValueEventArgs<T>> handler );
    void AddChangedHandler( EventHandler<ValueEventArgs<T>> handler );
    void RemoveChangedHandler( EventHandler<ValueEventArgs<T>> handler );
    void AddDeletedHandler( EventHandler<ValueEventArgs<T>> handler );
    void RemoveDeletedHandler( EventHandler<ValueEventArgs<T>> handler );
    IDataSession GetSession();
}

public interface IPersistentObjectSet<T> : IObjectEvents<T> where T : ModelObjectBase
{
    void Refresh();
    T Current();
}

public interface IObjectSet<T> : IObjectCollectionHolder<T>, IObjectCollection<T>, IObjectEvents<T> where T : ModelObjectBase
{
    /// <summary>
    /// The returned session is IDisposable, so the caller owns disposing it.
    /// </summary>
    INestedSession OpenNestedSession();
}

public interface INestedSession : IDataSession, IDisposable
{
    NestedUnitOfWork CreateNestedUnitOfWork();
}

internal interface IChangeTracker
{
    bool IsDirty();
}

/// <summary>
/// Extra construction data comes through params, so callers may pass none.
/// </summary>
public delegate T ObjectFactory<T>( UnitOfWork unitOfWork, params object[] arguments ) where T : ModelObjectBase;

public delegate T ObjectListFactory<T>( UnitOfWork unitOfWork, IList<T> items, params object[] arguments ) where T : ModelObjectBase;
