using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

/// <summary>Base object that binds itself once to a <see cref="Dispatcher"/>.</summary>
public class ThreadTransitionBase : IDispatcherBinding
{
    /// <summary>Binds the object to the specified <paramref name="dispatcher"/>.</summary>
    /// <param name="dispatcher">The <see cref="Dispatcher"/> to bind to.</param>
    public void BindDispatcher(Dispatcher dispatcher)
    {
        // Each top-level call starts a fresh table, so an object is bound at most once per call
        // tree and may be bound again by a later call.
        BindDispatcher(dispatcher, new ConditionalWeakTable<IDispatcherBinding, object>());
    }

    /// <summary>Binds the object to the specified <paramref name="dispatcher"/>.</summary>
    /// <param name="dispatcher">The <see cref="Dispatcher"/> to bind to.</param>
    /// <param name="visited">The objects that have already been bound.</param>
    public void BindDispatcher(Dispatcher dispatcher, ConditionalWeakTable<IDispatcherBinding, object> visited)
    {
        TransitionOnce(dispatcher, visited, OnTransitionFromThread);
    }

    /// <summary>Runs the <paramref name="transition"/> unless this object has already been visited.</summary>
    private void TransitionOnce(
        Dispatcher dispatcher,
        ConditionalWeakTable<IDispatcherBinding, object> visited,
        Action<Dispatcher, ConditionalWeakTable<IDispatcherBinding, object>> transition)
    {
        object marker;
        // The table is keyed by reference, so an object that is reached again through a cycle or a
        // shared child returns here instead of recursing forever.
        if (visited.TryGetValue(this, out marker))
        {
            return;
        }

        // Marked before the transition runs, so a path that leads back to this object during the
        // transition stops at the check above.
        visited.Add(this, new object());
        transition(dispatcher, visited);
    }

    /// <summary>Called when the object is bound to a <see cref="Dispatcher"/>.</summary>
    /// <param name="dispatcher">The <see cref="Dispatcher"/> to bind to.</param>
    /// <param name="visited">The objects that have already been bound.</param>
    protected virtual void OnTransitionFromThread(
        Dispatcher dispatcher,
        ConditionalWeakTable<IDispatcherBinding, object> visited)
    {
    }
}
