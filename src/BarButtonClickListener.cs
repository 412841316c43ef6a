using DevExpress.Xpf.Bars;

/// <summary>
/// Delivers the item clicks of a bar button weakly.
/// </summary>
public sealed class BarButtonClickListener : WeakEventManagerBase<BarButtonClickListener, BarButtonItem>
{
    /// <inheritdoc />
    protected override void OnSourceAttached(BarButtonItem source)
    {
        // Each attached button routes its clicks through DeliverEvent, so the listeners are held
        // weakly rather than by the button.
        source.ItemClick += new ItemClickEventHandler(DeliverEvent);
    }

    /// <inheritdoc />
    protected override void OnSourceDetached(BarButtonItem source)
    {
        // A new delegate over the same method compares equal, so this removes the handler added on
        // attach.
        source.ItemClick -= new ItemClickEventHandler(DeliverEvent);
    }
}
