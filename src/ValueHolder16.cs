/*
 * Keeps one immutable T0 value with value-based equality. Equals and GetHashCode both use
 * EqualityComparer<T0>.Default, so holders with equal values match as dictionary keys. ToString
 * inserts the value's text into a looked-up format string.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Holds a single immutable value.
/// </summary>
internal sealed class ValueHolder16<T0>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T0 value;

    [DebuggerHidden]
    public ValueHolder16(T0 value)
    {
        this.value = value;
    }

    /// <summary>
    /// Gets the held value.
    /// </summary>
    public T0 Value => this.value;

    [DebuggerHidden]
    public override bool Equals(object obj)
    {
        ValueHolder16<T0> other = obj as ValueHolder16<T0>;
        // The cast yields null for null or for an object of another type, so those cases return
        // false.
        if (other != null)
            return System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.value, other.value);

        return false;
    }

    [DebuggerHidden]
    public override int GetHashCode()
    {
        int hashCode = -1321771489;
        hashCode = hashCode + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.value);
        return hashCode;
    }

    [DebuggerHidden]
    public override string ToString()
    {
        // A null value becomes a null format argument and shows as empty text.
        return string.Format(ResourceStrings.Lookup(-467466107), (object)(this.value != null ? this.value.ToString() : null));
    }
}
