using System;

/// <summary>
/// A value computed on first read and kept until Reset. The optional prefetch runs just before
/// each computation (to load what the computation reads in one batch); the optional trigger setup
/// runs once, after the first computation, to subscribe whatever must call Reset.
/// </summary>
public sealed class DeferredValue<T>
{
    private readonly object syncRoot = new object();
    private readonly Func<T> factory;
    private readonly Action prefetch;
    private Action setupTriggers;
    private bool isValueCreated;
    private T value;

    public DeferredValue(Func<T> factory)
        : this(factory, null, null)
    {
    }

    public DeferredValue(Func<T> factory, Action prefetch, Action setupTriggers)
    {
        this.factory = factory ?? throw new ArgumentNullException(nameof(factory));
        this.prefetch = prefetch;
        this.setupTriggers = setupTriggers;
    }

    public T Value
    {
        get
        {
            Action triggers = null;
            T result;
            lock (syncRoot)
            {
                if (!isValueCreated)
                {
                    prefetch?.Invoke();
                    value = factory();
                    isValueCreated = true;
                    // The triggers are set up only once, however often the value is reset.
                    triggers = setupTriggers;
                    setupTriggers = null;
                }
                result = value;
            }
            // Outside the lock: a trigger setup may read this value again.
            triggers?.Invoke();
            return result;
        }
    }

    public bool IsValueCreated()
    {
        lock (syncRoot)
            return isValueCreated;
    }

    /// <summary>
    /// Drops the stored value; the next read computes it again.
    /// </summary>
    public void Reset()
    {
        lock (syncRoot)
        {
            isValueCreated = false;
            value = default(T);
        }
    }

    /// <summary>
    /// The same as Reset.
    /// </summary>
    public void Invalidate() => Reset();
}
