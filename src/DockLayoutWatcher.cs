/*
 * Forwards a DockLayoutManager's Unloaded event through the weak event base, hooking it on attach
 * and unhooking it on detach.
 */
using DevExpress.Xpf.Docking;

public sealed class DockLayoutWatcher : WeakEventManagerBase<DockLayoutWatcher, DockLayoutManager>
{
    protected override void OnSourceAttached(DockLayoutManager source)
    {
        source.Unloaded += DeliverEvent;
    }

    protected override void OnSourceDetached(DockLayoutManager source)
    {
        source.Unloaded -= DeliverEvent;
    }
}
