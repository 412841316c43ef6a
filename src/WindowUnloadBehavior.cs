/*
 * Weak event manager that forwards each attached window's Unloaded event to DeliverEvent and
 * removes that handler on detach.
 */
using System.Windows;

public sealed class WindowUnloadBehavior : WeakEventManagerBase<WindowUnloadBehavior, Window>
{
  protected override void OnSourceAttached(Window source)
  {
    source.Unloaded += new RoutedEventHandler(this.DeliverEvent);
  }

  protected override void OnSourceDetached(Window source)
  {
    source.Unloaded -= new RoutedEventHandler(this.DeliverEvent);
  }
}
