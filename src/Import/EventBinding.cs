/// <summary>
/// Weak event manager for DataSourceBase.Refreshed, so a listener (the custom grid menu's binder)
/// does not keep the controller alive, nor the controller the listener.
/// </summary>
public sealed class EventBinding : WeakEventManagerBase<EventBinding, DataSourceBase>
{
    protected override void OnSourceAttached(DataSourceBase source)
    {
        source.Refreshed += DeliverEvent;
    }

    protected override void OnSourceDetached(DataSourceBase source)
    {
        source.Refreshed -= DeliverEvent;
    }
}
