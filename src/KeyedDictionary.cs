/*
 * Supplies the full generic dictionary contract on top of a small set of abstract storage
 * operations. A subclass implements counting, clearing, adding, lookup, removal, enumeration and
 * SetValue. The base derives the indexer, the key–value-pair overloads and copying from those
 * operations. Keys and Values are live read-only views that re-enumerate the dictionary on each
 * use rather than holding a snapshot, and each is created lazily and cached per instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
public abstract class KeyedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
{
    public abstract int Count { get; }

    public abstract void Clear();

    public abstract void Add(TKey key, TValue value);

    public abstract bool ContainsKey(TKey key);

    public abstract bool Remove(TKey key);

    public abstract bool TryGetValue(TKey key, out TValue value);

    public abstract IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();

    public bool IsReadOnly => false;

    private KeysCollection keys;

    public ICollection<TKey> Keys
    {
        get
        {
            // Created on first access and reused; because the view reads through to this
            // dictionary, caching it never goes stale.
            if (keys == default)
            {
                keys = new KeysCollection(this);
            }
            return keys;
        }
    }

    private ValuesCollection values;

    public ICollection<TValue> Values
    {
        get
        {
            if (values == default)
            {
                values = new ValuesCollection(this);
            }
            return values;
        }
    }

    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Standard exception for missing key.")]
    public TValue this[TKey key]
    {
        // A missing key throws KeyNotFoundException instead of returning default; the setter is
        // left entirely to the subclass's SetValue.
        get
        {
            return
                TryGetValue(key,
                            out var value)
                ? value
                : throw new KeyNotFoundException();
        }
        set => SetValue(key, value);
    }

    protected abstract void SetValue(TKey key, TValue value);

    public void Add(KeyValuePair<TKey, TValue> item)
    {
        Add(item.Key, item.Value);
    }

    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
        // True only when the key exists and its stored value equals the given one under the
        // default comparer; a matching key with a different value returns false.
        return
            TryGetValue(item.Key,
                        out var value) &&
            EqualityComparer<TValue>.Default.Equals(value, item.Value);
    }

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        CopyToArray(this, array, arrayIndex);
    }

    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        // Removes only an exact key–value match, so a pair whose value differs leaves the entry in
        // place.
        return
            Contains(item) &&
            Remove(item.Key);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private static void CopyToArray<TItem>(ICollection<TItem> collection, TItem[] array, int arrayIndex)
    {
        // Checks room before writing anything: a 5-slot array at index 3 has 2 free slots, so
        // copying 3 items throws and the array stays untouched.
        if (array.Length - arrayIndex < collection.Count)
        {
            throw new ArgumentException(ResourceStrings.Lookup(-467428646));
        }
        foreach (var item in collection)
        {
            array[arrayIndex++] = item;
        }
    }

    /// <summary>
    /// Base for the read-only views; it holds a reference to the dictionary, so Count and
    /// enumeration follow its current contents.
    /// </summary>
    private abstract class ProjectedCollection<TItem> : ICollection<TItem>
    {
        protected readonly IDictionary<TKey, TValue> sourceDictionary;

        protected ProjectedCollection(IDictionary<TKey, TValue> dictionary)
        {
            sourceDictionary = dictionary;
        }

        protected abstract TItem Project(KeyValuePair<TKey, TValue> pair);

        public int Count => sourceDictionary.Count;

        public bool IsReadOnly => true;

        public void CopyTo(TItem[] array, int arrayIndex)
        {
            CopyToArray(this, array, arrayIndex);
        }

        /// <summary>
        /// The default membership test walks every pair, linear in Count; KeysCollection overrides
        /// it with a direct key lookup.
        /// </summary>
        public virtual bool Contains(TItem item)
        {
            foreach (var element in this)
            {
                if (EqualityComparer<TItem>.Default.Equals(element, item))
                {
                    return true;
                }
            }
            return false;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Has to be so complex due to streaming enumerable.")]
        public IEnumerator<TItem> GetEnumerator()
        {
            // The using block disposes the source enumerator even when a caller stops iterating
            // early, because the iterator's cleanup runs on disposal.
            using (var enumerator = sourceDictionary.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var pair = enumerator.Current;
                    yield return Project(pair);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Standard exception for not used methods.")]
        public bool Remove(TItem item)
        {
            // Every mutator of a view throws NotSupportedException; changes must go through the
            // dictionary itself.
            throw new NotSupportedException(ResourceStrings.Lookup(-467425989));
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Standard exception for not used methods.")]
        public void Add(TItem item)
        {
            throw new NotSupportedException(ResourceStrings.Lookup(-467425989));
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Standard exception for not used methods.")]
        public void Clear()
        {
            throw new NotSupportedException(ResourceStrings.Lookup(-467425989));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    private sealed class KeysCollection : ProjectedCollection<TKey>
    {
        public KeysCollection(IDictionary<TKey, TValue> dictionary)
        : base(dictionary)
        {
        }

        protected override TKey Project(KeyValuePair<TKey, TValue> pair)
        {
            return pair.Key;
        }

        public override bool Contains(TKey item)
        {
            return sourceDictionary.ContainsKey(item);
        }
    }

    private sealed class ValuesCollection : ProjectedCollection<TValue>
    {
        public ValuesCollection(IDictionary<TKey, TValue> dictionary)
        : base(dictionary)
        {
        }

        protected override TValue Project(KeyValuePair<TKey, TValue> pair)
        {
            return pair.Value;
        }
    }
}
