using System.Windows;

/// <summary>Represents a base object for <see cref="WeakEventManager"/> implementations.</summary>
/// <typeparam name="T0">
/// The concrete TYPE of <see cref="WeakEventManager"/> implementation.
/// </typeparam>
/// <typeparam name="T1">
/// The TYPE of <see langword="class"/> to check for events of with the
/// <see cref="WeakEventManager"/> implementation.
/// </typeparam>
public abstract class WeakEventManagerBase<T0, T1> : WeakEventManager where T0 : WeakEventManagerBase<T0, T1>, new() where
    T1 : class
{
    #region Methods

    /// <summary>
    /// Retrieves the <see cref="WeakEventManagerBase{T0,T1}"/> for the current thread for the given
    /// <typeparamref name="T0"/>, creating it when none exists yet.
    /// </summary>
    /// <returns>The manager for the current thread.</returns>
    public static T0 GetOrCreateManager()
    {
        // Managers are kept per manager type and per thread, so each UI thread gets its own
        // instance of T0.
        var weakEventManagerType = typeof(T0);
        // The "as" cast gives null when nothing is registered or the registered object is not a
        // T0; either way a new manager is created below.
        T0 currentManager = GetCurrentManager(weakEventManagerType) as T0;

        if (currentManager == null)
        {
            // The new() constraint allows this lazy creation, and the self-referencing constraint
            // on T0 makes the result the concrete manager type.
            currentManager = new T0();
            // Registered right away so later calls on this thread reuse the same manager and do
            // not create another.
            SetCurrentManager(weakEventManagerType, currentManager);
        }

        return currentManager;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Adds the provided <paramref name="listener"/> to the list of components that listen for the given
    /// <paramref name="source"/> events.
    /// </summary>
    /// <param name="source">
    /// <see cref="object"/> with events to listen to.
    /// </param>
    /// <param name="listener">
    /// <see cref="IWeakEventListener"/> that wants the event.
    /// </param>
    public static void AddListener(T1 source, IWeakEventListener listener)
        => GetOrCreateManager().ProtectedAddListener(source, listener);

    /// <summary>
    /// Removes the provided <paramref name="listener"/> from the list of components that listen for events of
    /// <paramref name="source"/>.
    /// </summary>
    /// <param name="source">
    /// <see cref="object"/> to that the given <paramref name="listener"/> should stop listening to.
    /// </param>
    /// <param name="listener">
    /// <see cref="IWeakEventListener"/> that no longer wants to listen to the source.
    /// </param>
    public static void RemoveListener(T1 source, IWeakEventListener listener)
        => GetOrCreateManager().ProtectedRemoveListener(source, listener);

    #endregion

    #region Methods

    /// <summary>Start listening to events from the provided <paramref name="source"/>.</summary>
    /// <param name="source"><see cref="object"/> to which to listen.</param>
    protected sealed override void StartListening(object source)
        => OnSourceAttached((T1)source);

    /// <summary>Stop listening to events from the provided <paramref name="source"/>.</summary>
    /// <param name="source">
    /// <see cref="object"/> to which to no longer listen.
    /// </param>
    protected sealed override void StopListening(object source)
        => OnSourceDetached((T1)source);

    /// <summary>Start listening to events from the provided <paramref name="source"/>.</summary>
    /// <param name="source">
    /// <typeparamref name="T1"/> instance to which to listen.
    /// </param>
    protected abstract void OnSourceAttached(T1 source);

    /// <summary>Stop listening to events from the provided <paramref name="source"/>.</summary>
    /// <param name="source">
    /// <see cref="object"/> to which to no longer listen.
    /// </param>
    protected abstract void OnSourceDetached(T1 source);

    #endregion
}
