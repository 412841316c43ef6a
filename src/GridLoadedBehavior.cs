/// <summary>
/// Forwards a TableView's Loaded event to DeliverEvent, subscribing when the view is attached as a
/// source and unsubscribing when it is detached.
/// </summary>
public sealed class GridLoadedBehavior : WeakEventManagerBase<GridLoadedBehavior, DevExpress.Xpf.Grid.TableView>
{
    protected override void OnSourceAttached(DevExpress.Xpf.Grid.TableView associatedObject)
    {
        associatedObject.Loaded += DeliverEvent;
    }

    protected override void OnSourceDetached(DevExpress.Xpf.Grid.TableView associatedObject)
    {
        associatedObject.Loaded -= DeliverEvent;
    }
}
