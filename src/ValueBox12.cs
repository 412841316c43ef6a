using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Immutable wrapper whose equality and hash follow the wrapped value, so two boxes of equal values
/// act as one dictionary key.
/// </summary>
internal sealed class ValueBox12<T>
{
    [DebuggerHidden]
    public ValueBox12(T key)
    {
        this.key = key;
    }

    public T Value => this.key;

    [DebuggerHidden]
    public override bool Equals(Object o)
    {
        var x = o as ValueBox12<T>;
        // A null argument or a box of another type argument is never equal.
        if (null == x) return false;
        return EqualityComparer<T>.Default.Equals(this.key, x.key);
    }

    [DebuggerHidden]
    public override int GetHashCode()
    {
        unchecked
        {
            var hash = (int)2130708181;
            // Unchecked addition lets the seed plus the value's hash wrap instead of throwing on
            // overflow.
            hash = hash + EqualityComparer<T>.Default.GetHashCode(this.key);
            return hash;
        }
    }

    [DebuggerHidden]
    public override string ToString()
    {
        return string.Format("Key: {0}", this.key != null ? this.key.ToString() : null);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T key;
}
