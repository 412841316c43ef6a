/*
 * Forwards each attached window's Loaded event to DeliverEvent, and unsubscribes it once the
 * window is detached.
 */
using System.Windows;

public sealed class WindowLoadBinder : WeakEventManagerBase<WindowLoadBinder, Window>
{
   protected override void OnSourceAttached(Window source)
   {
      source.Loaded += DeliverEvent;
   }

   protected override void OnSourceDetached(Window source)
   {
      source.Loaded -= DeliverEvent;
   }
}
