/*
 * A ContentPresenter that raises a bubbling ContentChanged routed event whenever its visual
 * children change, so ancestors can react to new content.
 */
using System.Windows;
using System.Windows.Controls;

public sealed class ObservableContentPresenter : ContentPresenter
{
    public static RoutedEvent ContentChangedEvent = EventManager.RegisterRoutedEvent("ContentChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ContentPresenter));

    public event RoutedEventHandler ContentChanged
    {
        add { AddHandler(ContentChangedEvent, value); }
        remove { RemoveHandler(ContentChangedEvent, value); }
    }

    /// <summary>
    /// Lets any element, such as an ancestor, listen for the bubbling event raised by presenters
    /// beneath it.
    /// </summary>
    public static void AddContentChangedHandler(UIElement element, RoutedEventHandler handler)
    {
        element.AddHandler(ContentChangedEvent, handler);
    }

    public static void RemoveContentChangedHandler(UIElement element, RoutedEventHandler handler)
    {
        element.RemoveHandler(ContentChangedEvent, handler);
    }

    protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
    {
        // The base call runs first so the visual tree is updated before handlers see the event;
        // the event fires for additions and removals alike.
        base.OnVisualChildrenChanged(visualAdded, visualRemoved);
        RoutedEventArgs args = new RoutedEventArgs(ContentChangedEvent, this);
        RaiseEvent(args);
    }
}
