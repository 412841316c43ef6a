/*
 * Wraps a ReaderWriterLockSlim so callers take read, write or upgradeable-read locks as disposable
 * scopes. Each Acquire method enters the lock in the scope's constructor, and disposing the scope
 * exits it once; a second dispose of the scope does nothing. Disposing the wrapper disposes the
 * lock and clears it, after which every Acquire call throws ObjectDisposedException.
 */
using System;
using System.Threading;

public sealed class ReaderWriterLockWrapper : IDisposable {
	// Variables

	private bool disposed;
	private ReaderWriterLockSlim lockSlim;


	// Constructor

	public ReaderWriterLockWrapper() {
		// Create the lock
		SetLock(new ReaderWriterLockSlim());
	}


	// Getter
	public ReaderWriterLockSlim GetLock() {
		return lockSlim;
	}


	// Setter
	private void SetLock(ReaderWriterLockSlim value) {
		lockSlim = value;
	}


	// Read, Write & Upgrade methods

	public IDisposable AcquireReadLock() {
		// After disposal the lock reference is null, so this check turns a later
		// NullReferenceException into ObjectDisposedException.
		ThrowIfDisposed();
		return new ReadLockScope(GetLock());
	}


	public IDisposable AcquireWriteLock() {
		ThrowIfDisposed();
		return new WriteLockScope(GetLock());
	}


	public IDisposable AcquireUpgradeableReadLock() {
		ThrowIfDisposed();
		return new UpgradeableReadLockScope(GetLock());
	}


	private void ThrowIfDisposed() {
		if (disposed)
			throw new ObjectDisposedException(GetType().FullName);
	}


	// Dispose pattern

	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}


	private void Dispose(bool disposing) {
		if (!disposed) {
			if (disposing) {
				// ReaderWriterLockSlim throws SynchronizationLockException when disposed while
				// still in use, so all scopes need to be released first.
				GetLock().Dispose();
				SetLock(null);
			}
			// Set even when not disposing, so a repeat call is a no-op.
			disposed = true;
		}
	}


	// Classes for reader/writer locks

	private sealed class WriteLockScope : IDisposable {
		// Variables

		private bool disposed;
		private readonly ReaderWriterLockSlim lockSlim;


		// Constructor

		public WriteLockScope(ReaderWriterLockSlim lockSlim) {
			disposed = false;
			this.lockSlim = lockSlim;
			// Blocks until no other reader or writer holds the lock; the default lock has no
			// recursion, so re-entering on the same thread throws LockRecursionException.
			this.lockSlim.EnterWriteLock();
		}


		// Dispose pattern

		public void Dispose() {
			Release();
			GC.SuppressFinalize(this);
		}


		private void Release() {
			if (!disposed) {
				// The held check is per thread, so a scope disposed on a thread other than the one
				// that acquired it releases nothing.
				if (lockSlim.IsWriteLockHeld)
					lockSlim.ExitWriteLock();
				disposed = true;
			}
		}
	}


	private sealed class UpgradeableReadLockScope : IDisposable {
		// Variables

		private bool disposed;
		private readonly ReaderWriterLockSlim lockSlim;


		// Constructor

		public UpgradeableReadLockScope(ReaderWriterLockSlim lockSlim) {
			disposed = false;
			this.lockSlim = lockSlim;
			// Only one thread at a time can hold upgradeable read, though plain readers may run
			// alongside it.
			this.lockSlim.EnterUpgradeableReadLock();
		}


		// Dispose pattern

		public void Dispose() {
			Release();
			GC.SuppressFinalize(this);
		}


		private void Release() {
			if (!disposed) {
				if (lockSlim.IsUpgradeableReadLockHeld)
					lockSlim.ExitUpgradeableReadLock();
				disposed = true;
			}
		}
	}


	private sealed class ReadLockScope : IDisposable {
		// Variables

		private bool disposed;
		private readonly ReaderWriterLockSlim lockSlim;


		// Constructor

		public ReadLockScope(ReaderWriterLockSlim lockSlim) {
			disposed = false;
			this.lockSlim = lockSlim;
			// Several threads can hold read locks at once; writers wait until all have exited.
			this.lockSlim.EnterReadLock();
		}


		// Dispose pattern

		public void Dispose() {
			Release();
			GC.SuppressFinalize(this);
		}


		private void Release() {
			if (!disposed) {
				if (lockSlim.IsReadLockHeld)
					lockSlim.ExitReadLock();
				disposed = true;
			}
		}
	}
}
