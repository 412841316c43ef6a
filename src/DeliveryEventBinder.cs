/// <summary>
/// Handlers are delivered through the weak event base, so listeners are not kept alive by the
/// source.
/// </summary>
public sealed class DeliveryEventBinder : WeakEventManagerBase<DeliveryEventBinder, dj>
{
	protected override void OnSourceAttached(dj source)
	{
		source.fkd(new ObjectEventHandler(DeliverEvent));
	}

	protected override void OnSourceDetached(dj source)
	{
		source.fke(new ObjectEventHandler(DeliverEvent));
	}
}
