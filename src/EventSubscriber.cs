/*
 * Subscribes DeliverEvent to a model-object event source's changed handler when the source is
 * attached, and removes it again when the source is detached.
 */
using System;
using PortfolioManager.DatabaseModel;

public sealed class EventSubscriber<T> : WeakEventManagerBase<EventSubscriber<T>, IObjectEvents<T>> where T : ModelObjectBase
{
    protected override void OnSourceAttached(IObjectEvents<T> source)
    {
        source.AddChangedHandler(new EventHandler<ValueEventArgs<T>>(DeliverEvent));
    }

    protected override void OnSourceDetached(IObjectEvents<T> source)
    {
        source.RemoveChangedHandler(new EventHandler<ValueEventArgs<T>>(DeliverEvent));
    }
}
