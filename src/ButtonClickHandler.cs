using System.Windows.Controls;

/// <summary>
/// Forwards the click events of an observed button to the registered listeners.
/// </summary>
public sealed class ButtonClickHandler : WeakEventManagerBase<ButtonClickHandler, Button>
{
    /// <summary>
    /// Attach and detach subscribe the same method, so detaching removes exactly the delegate that
    /// attaching added.
    /// </summary>
    protected override void OnSourceAttached(Button source)
    {
        source.Click += DeliverEvent;
    }

    protected override void OnSourceDetached(Button source)
    {
        source.Click -= DeliverEvent;
    }
}
