using System;
using System.Threading;

/// <summary>
/// A named, system-wide guard that lets one copy of the program run at a time. It rests on a named
/// mutex: the first guard that acquires it holds it until Dispose, and any other guard with the
/// same name, in this process or another, is refused meanwhile.
/// </summary>
internal sealed class SingleInstanceGuard : IDisposable
{
    private readonly Mutex mutex;
    private bool acquired;
    private bool disposed;

    public SingleInstanceGuard(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(nameof(name));
        }

        mutex = new Mutex(false, name);
    }

    /// <summary>
    /// Waits up to the timeout for the guard; TimeSpan.Zero does not wait. Returns false when
    /// another holder keeps it. A mutex left behind by a holder that ended without releasing it
    /// counts as acquired.
    /// </summary>
    public bool TryAcquire(TimeSpan timeout)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(nameof(SingleInstanceGuard));
        }

        if (acquired)
        {
            return true;
        }

        try
        {
            acquired = mutex.WaitOne(timeout);
        }
        catch (AbandonedMutexException)
        {
            acquired = true;
        }

        return acquired;
    }

    public void Dispose()
    {
        if (disposed)
        {
            return;
        }

        disposed = true;
        if (acquired)
        {
            acquired = false;
            mutex.ReleaseMutex();
        }

        mutex.Dispose();
    }
}
