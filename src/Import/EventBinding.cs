/// <summary>
/// Weak event manager for ViewModelBase2.Refreshed, so a listener (the custom grid menu's binder)
/// does not keep the controller alive, nor the controller the listener.
/// </summary>
public sealed class EventBinding : WeakEventManagerBase<EventBinding, ViewModelBase2>
{
    protected override void OnSourceAttached(ViewModelBase2 source)
    {
        source.Refreshed += DeliverEvent;
    }

    protected override void OnSourceDetached(ViewModelBase2 source)
    {
        source.Refreshed -= DeliverEvent;
    }
}
