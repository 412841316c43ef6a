/*
 * Binds an object to a WPF Dispatcher, optionally with a ConditionalWeakTable cache whose keys it
 * does not keep alive.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

public interface IDispatcherBinding {
    void BindDispatcher(Dispatcher dispatcher, ConditionalWeakTable<IDispatcherBinding, Object> dispatcherCache);
    void BindDispatcher(Dispatcher dispatcher);
}
