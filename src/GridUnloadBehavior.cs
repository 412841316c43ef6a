using DevExpress.Xpf.Grid;
using System.Windows;

/// <summary>
/// Forwards a grid's Unloaded event through a weak event manager, so listeners do not keep the grid
/// alive.
/// </summary>
public sealed class GridUnloadBehavior : WeakEventManagerBase<GridUnloadBehavior, GridControl>
{
    #region Overrides

    protected override void OnSourceAttached(GridControl owner)
    {
        owner.Unloaded += DeliverEvent;
    }

    /// <summary>
    /// Must remove the same DeliverEvent handler added on attach, or the grid keeps the
    /// subscription.
    /// </summary>
    protected override void OnSourceDetached(GridControl owner)
    {
        owner.Unloaded -= DeliverEvent;
    }

    #endregion
}
