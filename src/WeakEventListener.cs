/*
 * Adapts a typed EventHandler to WPF's IWeakEventListener, casting the event arguments to
 * TEventArgs, which throws if they differ. It always reports the event as handled.
 */
using System;
using System.Windows;

public sealed class WeakEventListener<TEventArgs> : IWeakEventListener
    where TEventArgs: EventArgs
{
  private readonly EventHandler<TEventArgs> _EventHandler;

  public WeakEventListener(EventHandler<TEventArgs> eventHandler)
  {
    _EventHandler = eventHandler;
  }

  public Boolean ReceiveWeakEvent(Type managerType, Object sender, EventArgs e) {
    var eventArgs = (TEventArgs)e;
    _EventHandler(sender, eventArgs);
    return true;
  }
}
