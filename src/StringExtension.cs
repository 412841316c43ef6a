using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps values through weak references, so entries can turn dead once a value is collected; dead
/// entries stay in the dictionary until Remove or Set replaces them.
/// </summary>
public sealed class WeakValueCache<T0, T1>
{
    private readonly Dictionary<T0, WeakReference> _Dictionary;

    public WeakValueCache(IEqualityComparer<T0> comp)
    {
        _Dictionary = new Dictionary<T0, WeakReference>(comp);
    }

    /// <summary>
    /// Reads each Target once, so a value cannot be collected between the null check and the cast.
    /// </summary>
    public ResultList<Tuple<T0, T1>> GetLiveEntries()
    {
        var l = _Dictionary
            .Select(kv => Tuple.Create(kv.Key, kv.Value.Target))
            .Where(t => t.Item2 != null)
            .Select(t => Tuple.Create(t.Item1, (T1)t.Item2));

        return EnumerableExtensions.ToBufferedList(l);
    }

    public ResultList<T1> GetLiveValues()
    {
        var a = GetLiveEntries();
        return EnumerableExtensions.ToBufferedList(a.Select(t => t.Item2));
    }

    /// <summary>
    /// Throws on a duplicate key, even when the existing entry is dead; use Set to overwrite.
    /// </summary>
    public void Add(T0 key, T1 value)
    {
        _Dictionary.Add(key, new WeakReference(value));
    }

    public void Set(T0 key, T1 value)
    {
        _Dictionary[key] = new WeakReference(value);
    }

    public bool Remove(T0 key)
    {
        return _Dictionary.Remove(key);
    }

    /// <summary>
    /// A missing key and a collected value both return the empty option, so callers cannot tell
    /// them apart.
    /// </summary>
    public Optional<T1> Lookup(T0 key)
    {
        if (!_Dictionary.TryGetValue(key, out WeakReference weakValue))
            return (Optional<T1>)OptionFactory.GetSharedInstance();

        object value = weakValue.Target;
        if (value == null)
            return (Optional<T1>)OptionFactory.GetSharedInstance();

        return (T1)value;
    }

    public bool TryLookup(T0 key, out T1 cache)
    {
        var r = Lookup(key);
        cache = r.GetValueOrDefault();
        return r.HasValue();
    }
}

/// <summary>
/// Equality and hash depend only on the key, so two holders of equal keys behave as one dictionary
/// key.
/// </summary>
internal sealed class QuoteHolder<T0>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 _Key;
    public T0 TormeDexFSI => _Key;

    [System.Diagnostics.DebuggerHidden]
    public QuoteHolder(T0 key)
    {
        _Key = key;
    }

    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj)
    {
        if (obj is QuoteHolder<T0> o && o != null)
            return EqualityComparer<T0>.Default.Equals(_Key, o._Key);
        return false;
    }

    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        return -161063099 + EqualityComparer<T0>.Default.GetHashCode(_Key);
    }

    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        return string.Format(ResourceStrings.Lookup(-467465576),
                _Key?.ToString());
    }
}
