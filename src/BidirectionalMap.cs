/*
 * Keeps values under a primary key, plus an optional one-to-one link from each key to an alternate
 * key, in three dictionaries behind one reader/writer lock. Public members take the lock and
 * delegate to private Core methods, which assume the write lock is already held. That lets
 * compound operations such as AddWithAlternate run several Core steps as one locked unit. The two
 * link dictionaries are kept as mirror images of each other. A link can exist for a key that has
 * no value, so alternate lookups report a miss in that case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public sealed class BidirectionalMap<TKey, TAlternate, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
{
	/// <summary>
	/// Holds the values, and is the only map that Count, GetKeys and enumeration read.
	/// </summary>
	private readonly Dictionary<TKey, TValue> _values = new Dictionary<TKey, TValue>();
	/// <summary>
	/// Maps alternate to key; it must mirror _alternatesByKey entry for entry.
	/// </summary>
	private readonly Dictionary<TAlternate, TKey> _keysByAlternate = new Dictionary<TAlternate, TKey>();
	private readonly Dictionary<TKey, TAlternate> _alternatesByKey = new Dictionary<TKey, TAlternate>();
	private readonly IEqualityComparer<TAlternate> _alternateComparer = EqualityComparer<TAlternate>.Default;
	private readonly ReaderWriterLockWrapper _lock = new ReaderWriterLockWrapper();

	public TValue this[TAlternate alternate]
	{
		get
		{
			TValue value;
			if (TryGetByAlternate(alternate, out value))
			{
				return value;
			}
			// The getter reports a miss both for an unknown alternate and for an alternate linked
			// to a key that has no value.
			throw new KeyNotFoundException(ResourceStrings.Lookup(-467428482) + alternate);
		}
		set
		{
			using (_lock.AcquireWriteLock())
			{
				// Unlike the getter's miss, this throws only for an unknown alternate; a linked
				// key with no value yet gets one added.
				SetValueByAlternateCore(alternate, value);
			}
		}
	}

	public TValue this[TKey key]
	{
		get
		{
			TValue value;
			if (TryGetByKey(key, out value))
			{
				return value;
			}
			throw new KeyNotFoundException(ResourceStrings.Lookup(-467428604) + key);
		}
		set
		{
			using (_lock.AcquireWriteLock())
			{
				// Indexer assignment adds or overwrites and never throws for a missing key.
				SetValueCore(key, value);
			}
		}
	}

	public void Associate(TAlternate alternate, TKey key)
	{
		using (_lock.AcquireWriteLock())
		{
			AssociateCore(alternate, key);
		}
	}

	/// <summary>
	/// Caller must hold the write lock. Re-associating a key drops its old alternate first, so a
	/// stale alternate never keeps pointing at the key. An alternate already bound to another key
	/// is moved to this key in both maps.
	/// </summary>
	private void AssociateCore(TAlternate alternate, TKey key)
	{
		// Example: "a" is linked to key 1 and Associate("a", 2) is called; 1 loses its reverse
		// entry, 2 has none, so "a"→2 and 2→"a" are written and key 1 keeps its value without an
		// alternate.
		TKey previousKey;
		if (_keysByAlternate.TryGetValue(alternate, out previousKey))
		{
			_alternatesByKey.Remove(previousKey);
		}
		TAlternate existing;
		bool found = _alternatesByKey.TryGetValue(key, out existing);
		if (found)
		{
			// If the same pair is already linked, nothing changes.
			if (!_alternateComparer.Equals(existing, alternate))
			{
				_keysByAlternate.Remove(existing);
				_keysByAlternate[alternate] = key;
				_alternatesByKey[key] = alternate;
			}
		}
		else
		{
			_keysByAlternate[alternate] = key;
			_alternatesByKey[key] = alternate;
		}
	}

	public bool TryGetByAlternate(TAlternate alternate, out TValue value)
	{
		using (_lock.AcquireReadLock())
		{
			TKey key;
			if (_keysByAlternate.TryGetValue(alternate, out key))
			{
				// The alternate may be linked to a key with no value, which returns false here.
				return _values.TryGetValue(key, out value);
			}
		}
		value = default(TValue);
		return false;
	}

	public bool TryGetByKey(TKey key, out TValue value)
	{
		using (_lock.AcquireReadLock())
		{
			return _values.TryGetValue(key, out value);
		}
	}

	public bool ContainsAlternate(TAlternate alternate)
	{
		TValue value;
		return TryGetByAlternate(alternate, out value);
	}

	public bool ContainsKey(TKey key)
	{
		TValue value;
		return TryGetByKey(key, out value);
	}

	public void RemoveByKey(TKey key)
	{
		using (_lock.AcquireWriteLock())
		{
			RemoveCore(key);
		}
	}

	public void RemoveByAlternate(TAlternate alternate)
	{
		using (_lock.AcquireWriteLock())
		{
			// The Dictionary indexer throws KeyNotFoundException for an unknown alternate, and it
			// does so before anything is removed.
			TKey key = _keysByAlternate[alternate];
			_values.Remove(key);
			_alternatesByKey.Remove(key);
			_keysByAlternate.Remove(alternate);
		}
	}

	public void ApplyToAll(EntryCallback callback)
	{
		using (_lock.AcquireUpgradeableReadLock())
		{
			// ToList copies the entries first, so the callback can remove or update entries
			// without breaking this loop.
			foreach (var entry in _values.ToList())
			{
				// The callback receives the public RemoveByKey and UpdateValue methods, and each
				// of them acquires the write lock itself.
				callback(entry.Key, entry.Value, RemoveByKey, UpdateValue);
			}
		}
	}

	public void UpdateValue(TKey key, TValue value)
	{
		using (_lock.AcquireWriteLock())
		{
			SetValueCore(key, value);
		}
	}

	public void AddValue(TKey key, TValue value)
	{
		using (_lock.AcquireWriteLock())
		{
			AddCore(key, value);
		}
	}

	public void GetOrUpdate(TKey key, Func<TValue> factory, Func<TValue, TValue> update)
	{
		using (_lock.AcquireWriteLock())
		{
			AddOrUpdateCore(key, factory, update);
		}
	}

	public void AddWithAlternate(TKey key, TAlternate alternate, TValue value)
	{
		using (_lock.AcquireWriteLock())
		{
			// AddCore throws if the key already has a value, and then the link is never made.
			AddCore(key, value);
			AssociateCore(alternate, key);
		}
	}

	public void GetOrUpdateWithAlternate(TKey key, TAlternate alternate, Func<TValue> factory, Func<TValue, TValue> update)
	{
		using (_lock.AcquireWriteLock())
		{
			AddOrUpdateCore(key, factory, update);
			// The link is made whether the value was created or updated.
			AssociateCore(alternate, key);
		}
	}

	public void GetOrAddWithAlternate(TKey key, TAlternate alternate, Func<TValue> factory, EntryCallback existing)
	{
		using (_lock.AcquireWriteLock())
		{
			GetOrAddCore(key, factory, existing);
			// The link is made even when the key already existed and the existing callback ran
			// instead of the factory.
			AssociateCore(alternate, key);
		}
	}

	public void GetOrAdd(TKey key, Func<TValue> factory, EntryCallback existing)
	{
		using (_lock.AcquireWriteLock())
		{
			GetOrAddCore(key, factory, existing);
		}
	}

	private void GetOrAddCore(TKey key, Func<TValue> factory, EntryCallback existing)
	{
		TValue value;
		if (_values.TryGetValue(key, out value))
		{
			// The factory is never called when a value exists; the callback decides what to do
			// with the existing entry.
			existing(key, value, RemoveByKey, UpdateValue);
			return;
		}
		value = factory();
		AddCore(key, value);
	}

	private void AddOrUpdateCore(TKey key, Func<TValue> factory, Func<TValue, TValue> update)
	{
		TValue value;
		if (_values.TryGetValue(key, out value))
		{
			SetValueCore(key, update(value));
			return;
		}
		value = factory();
		AddCore(key, value);
	}

	private void AddCore(TKey key, TValue value)
	{
		// Dictionary.Add throws ArgumentException on a duplicate key.
		_values.Add(key, value);
	}

	private void SetValueCore(TKey key, TValue value)
	{
		_values[key] = value;
	}

	private void SetValueByAlternateCore(TAlternate alternate, TValue value)
	{
		TKey key;
		if (_keysByAlternate.TryGetValue(alternate, out key))
		{
			SetValueCore(key, value);
			return;
		}
		throw new KeyNotFoundException(ResourceStrings.Lookup(-467428482) + alternate);
	}

	private void RemoveCore(TKey key)
	{
		TAlternate alternate;
		// The link is removed from both maps before the value is removed; a key with no link just
		// loses its value.
		if (_alternatesByKey.TryGetValue(key, out alternate))
		{
			_keysByAlternate.Remove(alternate);
			_alternatesByKey.Remove(key);
		}
		_values.Remove(key);
	}

	public TKey[] GetKeys()
	{
		using (_lock.AcquireReadLock())
		{
			var keys = new TKey[_values.Count];
			_values.Keys.CopyTo(keys, 0);
			return keys;
		}
	}

	public TAlternate[] GetAlternates()
	{
		using (_lock.AcquireReadLock())
		{
			var alternates = new TAlternate[_keysByAlternate.Count];
			_keysByAlternate.Keys.CopyTo(alternates, 0);
			return alternates;
		}
	}

	public void Clear()
	{
		using (_lock.AcquireWriteLock())
		{
			_values.Clear();
			_keysByAlternate.Clear();
			_alternatesByKey.Clear();
		}
	}

	public int Count
	{
		get
		{
			using (_lock.AcquireReadLock())
			{
				return _values.Count;
			}
		}
	}

	public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
	{
		IDisposable readLock = _lock.AcquireReadLock();
		// The read lock is handed to the wrapper together with the enumerator instead of being
		// released here, so it stays held past this return.
		return new DisposingEnumerator<KeyValuePair<TKey, TValue>>(_values.GetEnumerator(), readLock);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public delegate void EntryCallback(TKey key, TValue value, Action<TKey> remove, Action<TKey, TValue> update);
}
