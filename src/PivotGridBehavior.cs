using DevExpress.Xpf.PivotGrid;

/// <summary>
/// Forwards the grid's Loaded event through the weak event manager, so listeners do not keep the
/// grid alive.
/// </summary>
public sealed class PivotGridBehavior : WeakEventManagerBase<PivotGridBehavior, PivotGridControl> 
{
    protected override void OnSourceAttached(PivotGridControl source)
    {
        source.Loaded += DeliverEvent;
    }

    protected override void OnSourceDetached(PivotGridControl source)
    {
        source.Loaded -= DeliverEvent;
    } 
}
