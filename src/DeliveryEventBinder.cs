/// <summary>
/// Weak event manager that adds DeliverEvent as a handler on each attached relay and removes it
/// again on detach.
/// </summary>
public sealed class DeliveryEventBinder : WeakEventManagerBase<DeliveryEventBinder, DispatcherEventRelay>
{
	protected override void OnSourceAttached(DispatcherEventRelay source)
	{
		source.AddHandler(new ObjectEventHandler(DeliverEvent));
	}

	protected override void OnSourceDetached(DispatcherEventRelay source)
	{
		source.RemoveHandler(new ObjectEventHandler(DeliverEvent));
	}
}
