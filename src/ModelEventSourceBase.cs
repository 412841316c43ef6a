/*
 * Base for model sets that expose items and a session through abstract members. Listeners
 * subscribe to created, changed and deleted notifications through paired add and remove methods.
 * Each kind has its own delegate field, updated without locks by a compare-and-swap loop so
 * concurrent subscribers do not overwrite each other's changes. Derived classes raise
 * notifications through the protected On methods, which invoke the delegate the field held at the
 * moment of the call.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Base for model sets that notify listeners about created, changed and deleted items.
/// </summary>
public abstract class ModelEventSourceBase<TModel, TItem> : IReadOnlyModelCollection<TModel, TItem>, IPersistentObjectSet<TItem>, IObjectEvents<TItem>
    where TModel : ModelObjectBase
    where TItem : TModel
{
    private EventHandler<ValueEventArgs<TItem>> m_createdHandler;
    private EventHandler<ValueEventArgs<TItem>> m_changedHandler;
    private EventHandler<ValueEventArgs<TItem>> m_deletedHandler;

    public abstract void Refresh();

    public abstract TItem Current();

    public abstract IDataSession GetDataSession();

    public abstract ReadOnlyCollection<TModel> GetItems();

    /// <summary>
    /// GetSession and GetModels forward to the abstract members, so both interface shapes share one
    /// implementation.
    /// </summary>
    public IDataSession GetSession() => GetDataSession();

    public ReadOnlyCollection<TModel> GetModels() => GetItems();

    public void AddCreatedHandler(EventHandler<ValueEventArgs<TItem>> handler)
    {
        AddHandler(ref m_createdHandler, handler);
    }

    public void RemoveCreatedHandler(EventHandler<ValueEventArgs<TItem>> handler)
    {
        RemoveHandler(ref m_createdHandler, handler);
    }

    public void AddChangedHandler(EventHandler<ValueEventArgs<TItem>> handler)
    {
        AddHandler(ref m_changedHandler, handler);
    }

    public void RemoveChangedHandler(EventHandler<ValueEventArgs<TItem>> handler)
    {
        RemoveHandler(ref m_changedHandler, handler);
    }

    public void AddDeletedHandler(EventHandler<ValueEventArgs<TItem>> handler)
    {
        AddHandler(ref m_deletedHandler, handler);
    }

    public void RemoveDeletedHandler(EventHandler<ValueEventArgs<TItem>> handler)
    {
        RemoveHandler(ref m_deletedHandler, handler);
    }

    protected void OnAdded(TItem item)
    {
        // Copying the field first means a concurrent RemoveCreatedHandler cannot null it between
        // the check and the call.
        EventHandler<ValueEventArgs<TItem>> handler = m_createdHandler;
        if (handler != null)
        {
            handler(this, new ValueEventArgs<TItem>(item));
        }
    }

    protected void OnRemoved(TItem item)
    {
        EventHandler<ValueEventArgs<TItem>> handler = m_changedHandler;
        if (handler != null)
        {
            handler(this, new ValueEventArgs<TItem>(item));
        }
    }

    protected void OnChanged(TItem item)
    {
        EventHandler<ValueEventArgs<TItem>> handler = m_deletedHandler;
        if (handler != null)
        {
            handler(this, new ValueEventArgs<TItem>(item));
        }
    }

    private static void AddHandler(ref EventHandler<ValueEventArgs<TItem>> field, EventHandler<ValueEventArgs<TItem>> handler)
    {
        // The combined delegate is built from the value read, then swapped in only if the field
        // still holds that value. If another thread changed it meanwhile, CompareExchange returns
        // the newer delegate, which differs from previous, so the loop retries on top of it.
        EventHandler<ValueEventArgs<TItem>> current = field;
        EventHandler<ValueEventArgs<TItem>> previous;
        do
        {
            previous = current;
            // Combining with a null field yields the handler itself, so the first subscriber needs
            // no special case.
            EventHandler<ValueEventArgs<TItem>> combined = (EventHandler<ValueEventArgs<TItem>>)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref field, combined, previous);
        }
        while (current != previous);
    }

    private static void RemoveHandler(ref EventHandler<ValueEventArgs<TItem>> field, EventHandler<ValueEventArgs<TItem>> handler)
    {
        EventHandler<ValueEventArgs<TItem>> current = field;
        EventHandler<ValueEventArgs<TItem>> previous;
        do
        {
            previous = current;
            // Delegate.Remove drops the last matching occurrence. Removing a handler that is not
            // subscribed leaves the delegate unchanged, and removing the only one yields null.
            EventHandler<ValueEventArgs<TItem>> reduced = (EventHandler<ValueEventArgs<TItem>>)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref field, reduced, previous);
        }
        while (current != previous);
    }
}
