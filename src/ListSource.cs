/// <summary>
/// Weak event manager for the change handlers of a list that hands out its changes through
/// AddHandler/RemoveHandler, so listeners do not keep the list alive.
/// </summary>
public sealed class ListSource : WeakEventManagerBase<ListSource, IDelegateSubscriber>
{
    #region Protected Method(s)

    protected override void OnSourceAttached(IDelegateSubscriber source)
    {
        // Attach and detach must stay symmetric, or DeliverEvent stays subscribed.
        source.AddHandler(DeliverEvent);
    }

    protected override void OnSourceDetached(IDelegateSubscriber source)
    {
        source.RemoveHandler(DeliverEvent);
    }

    #endregion Protected Method(s)
}
