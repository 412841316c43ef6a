/*
 * Wraps a single T0 entry that never changes after construction and gives it value semantics. Two
 * holders are equal when EqualityComparer<T0>.Default finds their entries equal, and the hash code
 * comes from that same comparer, so both stay consistent.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Holds the selected base domain entry.
/// </summary>
internal sealed class BaseDomainEntryHolder<T0>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T0 selectedEntry;

    [DebuggerHidden]
    public BaseDomainEntryHolder(T0 sel)
    {
        selectedEntry = sel;
    }

    /// <summary>
    /// Gets the selected base domain entry.
    /// </summary>
    /// <value>
    /// The selected base domain entry.
    /// </value>
    public T0 SelectedBaseDomainEntry => this.selectedEntry;

    [DebuggerHidden]
    public override bool Equals(object obj)
    {
        BaseDomainEntryHolder<T0> other = obj as BaseDomainEntryHolder<T0>;
        // A null argument or any other type fails the cast above, so the method returns false.
        if (other != null)
            return System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.selectedEntry, other.selectedEntry);

        return false;
    }

    [DebuggerHidden]
    public override int GetHashCode()
    {
        int hashCode = -3513718;
        hashCode = hashCode + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.selectedEntry);
        return hashCode;
    }

    [DebuggerHidden]
    public override string ToString()
    {
        // A null entry is passed as a null argument, which string.Format renders as empty text.
        return string.Format(ResourceStrings.Lookup(-467463721), (object)(this.selectedEntry != null ? this.selectedEntry.ToString() : null));
    }
}
