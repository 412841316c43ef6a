using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Maps each key to the collection of values added under it. As a property dependency tree the
/// key is a property name and the values are the properties whose change notification must follow
/// a change of that property.
/// </summary>
public class PropertyDependencyTree<TKey, TValue> : IReadOnlyDictionary<TKey, IReadOnlyCollection<TValue>>
{
    private readonly Dictionary<TKey, ICollection<TValue>> items;
    private readonly Func<ICollection<TValue>> createCollection;

    public PropertyDependencyTree()
        : this(0, null)
    {
    }

    public PropertyDependencyTree(int capacity)
        : this(capacity, null)
    {
    }

    private PropertyDependencyTree(int capacity, Func<ICollection<TValue>> createCollection)
    {
        items = new Dictionary<TKey, ICollection<TValue>>(capacity);
        this.createCollection = createCollection ?? (() => new List<TValue>());
    }

    /// <summary>
    /// A tree whose value collections come from the given factory, e.g. a HashSet to keep each
    /// value once per key. The collection must also be an IReadOnlyCollection.
    /// </summary>
    public static PropertyDependencyTree<TKey, TValue> Create(Func<ICollection<TValue>> createCollection)
    {
        return new PropertyDependencyTree<TKey, TValue>(0, createCollection);
    }

    public void Add(TKey key, TValue value)
    {
        if (!items.TryGetValue(key, out ICollection<TValue> values))
        {
            values = createCollection();
            items.Add(key, values);
        }
        values.Add(value);
    }

    public void AddValue(TKey key, TValue value) => Add(key, value);

    public void AppendToCollection(TKey key, TValue value) => Add(key, value);

    public void AddOrUpdate(TKey key, TValue value) => Add(key, value);

    public void AddRange(TKey key, IEnumerable<TValue> values) => AddValues(key, values);

    public void AddValues(TKey key, IEnumerable<TValue> values)
    {
        // Copied first, so adding a key's own values to itself does not change what is enumerated.
        foreach (TValue value in new List<TValue>(values))
            Add(key, value);
    }

    /// <summary>
    /// Removes the key with all its values.
    /// </summary>
    public bool Remove(TKey key) => items.Remove(key);

    /// <summary>
    /// Removes one value of the key; a key left with no values is removed too.
    /// </summary>
    public bool Remove(TKey key, TValue value)
    {
        if (!items.TryGetValue(key, out ICollection<TValue> values) || !values.Remove(value))
            return false;
        if (values.Count == 0)
            items.Remove(key);
        return true;
    }

    public void Clear() => items.Clear();

    public int Count => items.Count;

    public IReadOnlyCollection<TValue> this[TKey key] => (IReadOnlyCollection<TValue>)items[key];

    public IEnumerable<TKey> Keys => items.Keys;

    public IEnumerable<IReadOnlyCollection<TValue>> Values
    {
        get
        {
            foreach (ICollection<TValue> values in items.Values)
                yield return (IReadOnlyCollection<TValue>)values;
        }
    }

    public bool ContainsKey(TKey key) => items.ContainsKey(key);

    public bool TryGetValue(TKey key, out IReadOnlyCollection<TValue> value)
    {
        if (items.TryGetValue(key, out ICollection<TValue> values))
        {
            value = (IReadOnlyCollection<TValue>)values;
            return true;
        }
        value = null;
        return false;
    }

    public IEnumerator<KeyValuePair<TKey, IReadOnlyCollection<TValue>>> GetEnumerator()
    {
        foreach (KeyValuePair<TKey, ICollection<TValue>> pair in items)
            yield return new KeyValuePair<TKey, IReadOnlyCollection<TValue>>(pair.Key, (IReadOnlyCollection<TValue>)pair.Value);
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
