/*
 * Wraps a ResultList in an IList that guards each access with a reader-writer lock. Queries such
 * as Count, the indexer getter, IndexOf, Contains and CopyTo take the read lock. Mutations take
 * the write lock. Each member checks disposal first and throws ObjectDisposedException afterward.
 * Dispose releases the lock wrapper once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

internal sealed class SynchronizedList<T0> : IList<T0>, IDisposable
{
	/// <summary>
	/// Holds 0 while live and 1 once disposed, and is switched atomically in Dispose.
	/// </summary>
	private int disposed;
	private readonly ReaderWriterLockWrapper syncLock;
	private readonly ResultList<T0> items;

	public SynchronizedList()
	{
		items = new ResultList<T0>();
		syncLock = new ReaderWriterLockWrapper();
	}

	public int Count
	{
		get
		{
			ThrowIfDisposed(); using (syncLock.AcquireReadLock())
				return items.Count; 
		}
	}

	public bool IsReadOnly
	{
		get { ThrowIfDisposed(); return false; }
	}

	public T0 this[int index]
	{
		get { ThrowIfDisposed(); using (syncLock.AcquireReadLock()) return items[index]; }
		set { ThrowIfDisposed(); using (syncLock.AcquireWriteLock()) items[index] = value; }
	}

	public void Add(T0 item)
	{
		ThrowIfDisposed(); using (syncLock.AcquireWriteLock()) items.Add(item);
	}

	public int IndexOf(T0 item)
	{
		ThrowIfDisposed(); using (syncLock.AcquireReadLock())
			return items.IndexOf(item);
	}

	public void Insert(int index, T0 item)
	{
		ThrowIfDisposed(); using (syncLock.AcquireWriteLock()) items.Insert(index, item);
	}

	public void RemoveAt(int index)
	{
		ThrowIfDisposed(); using (syncLock.AcquireWriteLock()) items.RemoveAt(index);
	}

	public void Clear()
	{
		ThrowIfDisposed(); using (syncLock.AcquireWriteLock()) items.Clear();
	}

	public bool Contains(T0 item)
	{
		ThrowIfDisposed(); using (syncLock.AcquireReadLock()) return items.Contains(item);
	}

	public void CopyTo(T0[] array, int arrayIndex)
	{
		ThrowIfDisposed(); using (syncLock.AcquireReadLock()) items.CopyTo(array, arrayIndex);
	}

	public bool Remove(T0 item)
	{
		ThrowIfDisposed(); using (syncLock.AcquireWriteLock())
			return items.Remove(item);
	}

	/// <summary>
	/// As an iterator, this body runs lazily. The disposal check and the read lock happen on the
	/// first MoveNext, and the lock stays held while the caller's loop body runs, until enumeration
	/// ends or the enumerator is disposed.
	/// </summary>
	public IEnumerator<T0> GetEnumerator()
	{
		ThrowIfDisposed();
		using (syncLock.AcquireReadLock())
			foreach (var item in items)
				yield return item;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		// This check runs at call time, unlike the deferred one inside the generic iterator.
		ThrowIfDisposed(); return GetEnumerator();
	}

	private void ThrowIfDisposed()
	{
		if (disposed == 1)
			throw new ObjectDisposedException(GetType().FullName);
	}

	public void Dispose()
	{
		Dispose(true); GC.SuppressFinalize(this);
	}

	private void Dispose(bool disposing)
	{
		// Only the first call swaps 0 to 1 and continues, so repeated Dispose calls return without
		// touching the lock again.
		if (0 != Interlocked.CompareExchange(ref disposed, 1, 0))
			return;

		if (disposing)
			syncLock.Dispose();
	}
}
