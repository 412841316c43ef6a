#region Using Directives

using System;
using System.Threading;

#endregion

/// <summary>
/// Runs code under a lock on this instance.
/// </summary>
public sealed class SyncLockRunner
{
    /// <summary>
    /// Enters the lock and returns a scope that releases it when disposed.
    /// </summary>
    /// <returns>Scope holding the lock.</returns>
    public IDisposable EnterLock()
    {
        // The lock object is this runner instance, so every scope from the same runner excludes
        // the others.
        return new LockScope(this);
    }

    /// <summary>
    /// Runs the action only if the lock is free right now, never waiting; returns true when it ran
    /// and false when it was skipped.
    /// </summary>
    public bool TryRunExclusive(Action action)
    {
        var lockObject = this;
        using (var scope = new TryLockScope(lockObject, action))
        {
            return scope.IsLockTaken();
        }
    }

    /// <summary>
    /// Holds the lock (critical section) until disposed
    /// </summary>
    private sealed class LockScope : IDisposable
    {
        private bool disposed;
        private readonly object lockObject;
        private bool lockTaken;

        /// <summary>
        /// Initializes a new instance of the <see cref="LockScope"/> class.
        /// </summary>
        /// <param name='lockObject'>Locking object (mutex).</param>
        public LockScope(object lockObject)
        {
            this.disposed = false;
            this.lockObject = lockObject;
            this.lockTaken = false;
            // The ref overload sets lockTaken only once the lock is really held, so Dispose exits
            // only a lock this scope owns.
            Monitor.Enter(lockObject, ref this.lockTaken);
        }

        public void Dispose()
        {
            ReleaseLock();
            System.GC.SuppressFinalize(this);
        }

        private void ReleaseLock()
        {
            // The disposed flag makes a second Dispose a no-op, so the monitor is never exited
            // twice.
            if (!this.disposed)
            {
                if (this.lockTaken)
                {
                    Monitor.Exit(this.lockObject);
                }

                this.disposed = true;
            }
        }
    }

    private sealed class TryLockScope : IDisposable
    {
        private bool disposed;
        private readonly object lockObject;
        private bool lockTaken;
        private readonly string stackTrace = System.Environment.StackTrace;

        public TryLockScope(object lockObject, Action action)
        {
            this.disposed = false;
            this.lockObject = lockObject;
            this.lockTaken = false;
            // Non-blocking attempt; the action runs inside the constructor while the lock is held,
            // and the using block releases it.
            Monitor.TryEnter(lockObject, ref this.lockTaken);
            if (this.lockTaken)
            {
                // If the action throws, the constructor fails before the using block owns the
                // scope, so the lock is released here before the exception propagates.
                try
                {
                    action();
                }
                catch
                {
                    this.ReleaseLock();
                    throw;
                }
            }
        }

        public bool IsLockTaken()
        {
            return this.lockTaken;
        }

        public void Dispose()
        {
            this.ReleaseLock();
            System.GC.SuppressFinalize(this);
        }

        private void ReleaseLock()
        {
            if (!this.disposed)
            {
                if (this.lockTaken)
                {
                    Monitor.Exit(this.lockObject);
                }

                this.disposed = true;
            }
        }
    }
}
