using System;

using PortfolioManager.DatabaseModel;

/// <summary>
/// Weak event manager that relays the source's deleted-list notifications (saves of stored
/// objects), so listeners are not kept alive by the source.
/// </summary>
public sealed class ModelEventRelay<T> : WeakEventManagerBase<ModelEventRelay<T>, IObjectEvents<T>> where T : ModelObjectBase
{
    /// <summary>
    /// Deleted notifications reach listeners through DeliverEvent.
    /// </summary>
    protected override void OnSourceAttached(IObjectEvents<T> source)
    {
        source.AddDeletedHandler(new EventHandler<ValueEventArgs<T>>(DeliverEvent));
    }

    protected override void OnSourceDetached(IObjectEvents<T> source)
    {
        source.RemoveDeletedHandler(new EventHandler<ValueEventArgs<T>>(DeliverEvent));
    }
}
