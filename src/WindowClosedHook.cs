using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using System.Windows;

/// <summary>
/// Weak event manager for the Closed event of a window.
/// </summary>
public sealed class WindowClosedHook : WeakEventManagerBase<WindowClosedHook, System.Windows.Window>
{
    /// <summary>
    /// Registers a view for delivery
    /// </summary>
    protected override void OnSourceAttached(System.Windows.Window window)
    {
        // Closed is forwarded through the weak manager, so listeners do not keep the window's
        // subscribers alive.
        window.Closed += this.DeliverEvent;
    }

    /// <summary>
    /// Unregisters the view for event delivery
    /// </summary>
    protected override void OnSourceDetached(System.Windows.Window window)
    {
        window.Closed -= this.DeliverEvent;
    }
}
