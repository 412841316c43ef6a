using PortfolioManager.DatabaseModel;
using System;

/// <summary>
/// Passes the created list's events (deletions) through a weak event manager, so listeners do not
/// keep the source alive.
/// </summary>
public sealed class DeliverySubscriber<TModelObject> : WeakEventManagerBase<DeliverySubscriber<TModelObject>, IObjectEvents<TModelObject>> where TModelObject: ModelObjectBase
{
    protected override void OnSourceAttached(IObjectEvents<TModelObject> source) {
        source.AddCreatedHandler(new EventHandler<ValueEventArgs<TModelObject>>(this.DeliverEvent));
    }

    protected override void OnSourceDetached(IObjectEvents<TModelObject> source) {
        // Removal relies on delegate equality: a new delegate for the same method on the same
        // instance matches the one added.
        source.RemoveCreatedHandler(new EventHandler<ValueEventArgs<TModelObject>>(this.DeliverEvent));
    }
}
