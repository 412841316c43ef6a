/*
 * Weak event manager for INotifyCollectionChanged sources: attaching a source subscribes
 * DeliverEvent to CollectionChanged, and detaching removes that same handler.
 */
using System.Collections.Specialized;

public sealed class CollectionSource : WeakEventManagerBase<CollectionSource, INotifyCollectionChanged>
{
    protected override void OnSourceAttached(INotifyCollectionChanged @event)
    {
        @event.CollectionChanged += DeliverEvent;
    }

    protected override void OnSourceDetached(INotifyCollectionChanged @event)
    {
        @event.CollectionChanged -= DeliverEvent;
    }
}
