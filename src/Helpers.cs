/*
 * Holds a pair of date ranges, a cache whose value is built from a version number under a
 * reader-writer lock, and a decimal helper that returns the part after the point.
 */
using System;

public sealed class SourcePair
{
    private readonly DateRange _first;

    private readonly DateRange _second;

    public SourcePair(DateRange first, DateRange second)
    {
        _first = first;
        _second = second;
    }

    public DateRange GetFirst()
    {
        return _first;
    }

    public DateRange GetSecond()
    {
        return _second;
    }
}

/// <summary>
/// Setting or advancing the version, or clearing, drops the stored value, so the next GetOrCreate
/// builds a new one.
/// </summary>
public sealed class VersionedCache<T0> where T0 : class
{
    private readonly ReaderWriterLockWrapper _lock;

    private readonly Func<int, T0> _factory;

    private T0 _value;

    private volatile int _version;

    public VersionedCache(ReaderWriterLockWrapper lockWrapper, Func<int, T0> factory)
    {
        _lock = lockWrapper;
        _factory = factory;
        _version = 0;
    }

    public void SetVersion(int version)
    {
        _version = version;
        _value = default(T0);
    }

    public void AdvanceVersion()
    {
        _version = _version + 1;
        _value = default(T0);
    }

    public void Clear()
    {
        _value = default(T0);
    }

    public int GetVersion()
    {
        var result = 0;
        using (_lock.AcquireReadLock())
        {
            result = _version;
        }
        return result;
    }

    public T0 GetOrCreate()
    {
        var result = default(T0);
        using (_lock.AcquireReadLock())
        {
            result = _value;
        }
        // A null result means the value was dropped or never built.
        if (result == null)
        {
            using (_lock.AcquireWriteLock())
            {
                // The factory receives the current version number.
                var created = _factory(_version);
                _value = created;
                result = created;
            }
        }
        return result;
    }
}

public static class DecimalExtensions
{
    public static decimal FractionalPart(this decimal value)
    {
        // Truncate rounds toward zero, so the sign is kept: 3.75 gives 0.75 and -3.75 gives -0.75.
        return value - decimal.Truncate(value);
    }
}
