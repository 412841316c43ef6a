/*
 * Holds a target through a weak reference, so the holder does not keep it alive, and compares
 * holders by their current targets.
 */
using System;

public sealed class WeakTargetHolder<T> : IRepository<T> where T : class
{
    /// <summary>
    /// Hash of the last target, kept after that target is collected so the holder's hash stays the
    /// same while it sits in a hash-based collection; Save refreshes it.
    /// </summary>
    private int _hash;
    private readonly System.WeakReference<T> _reference;

    public WeakTargetHolder(T reference)
    {
        _reference = new System.WeakReference<T>(reference);
        _hash = reference.GetHashCode();
    }

    public void Save(T target)
    {
        _hash = target.GetHashCode();
        _reference.SetTarget(target);
    }

    public bool TryLoad(out T target) => _reference.TryGetTarget(out target);

    public override int GetHashCode() => _hash;

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(obj, this))
        {
            return true;
        }

        if (obj != null && GetHashCode() == obj.GetHashCode() && obj is IRepository<T> m)
        {
            // If either target has been collected, the holders are unequal unless they are the
            // same instance.
            if (m.TryLoad(out T x) && TryLoad(out T y))
            {
                return y.Equals(x);
            }
        }
        return false;
    }
}
