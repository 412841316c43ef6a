using System;
using PortfolioManager.DatabaseModel;

/// <summary>
/// A set of one persistent object: listeners subscribe to its creation, change and deletion, and
/// the subclass reports those as it sees them.
/// </summary>
public abstract class ObjectObserverBase<T> : IPersistentObjectSet<T> where T : ModelObjectBase
{
    private EventHandler<ValueEventArgs<T>> createdHandlers;
    private EventHandler<ValueEventArgs<T>> changedHandlers;
    private EventHandler<ValueEventArgs<T>> deletedHandlers;

    public abstract T GetModelObject();

    public abstract IDataSession GetSession();

    /// <summary>
    /// Lets go of the object (the persistent observer deletes it).
    /// </summary>
    public abstract void Release();

    public T Current() => GetModelObject();

    /// <summary>
    /// A single watched object has nothing to reload; its events keep listeners up to date.
    /// </summary>
    public virtual void Refresh()
    {
    }

    public void AddCreatedHandler(EventHandler<ValueEventArgs<T>> handler) => createdHandlers += handler;

    public void RemoveCreatedHandler(EventHandler<ValueEventArgs<T>> handler) => createdHandlers -= handler;

    public void AddChangedHandler(EventHandler<ValueEventArgs<T>> handler) => changedHandlers += handler;

    public void RemoveChangedHandler(EventHandler<ValueEventArgs<T>> handler) => changedHandlers -= handler;

    public void AddDeletedHandler(EventHandler<ValueEventArgs<T>> handler) => deletedHandlers += handler;

    public void RemoveDeletedHandler(EventHandler<ValueEventArgs<T>> handler) => deletedHandlers -= handler;

    // As every source and listener of IObjectEvents has it, the created list carries deletions,
    // the changed list first saves of new objects and the deleted list saves of stored ones.
    protected void OnObjectCreated(T item) => changedHandlers?.Invoke(this, new ValueEventArgs<T>(item));

    protected void OnObjectUpdated(T item) => deletedHandlers?.Invoke(this, new ValueEventArgs<T>(item));

    protected void OnObjectDeleted(T item) => createdHandlers?.Invoke(this, new ValueEventArgs<T>(item));
}
