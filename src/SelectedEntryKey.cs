/*
 * A key that holds one selected entry in a readonly field and compares by value. Two keys are
 * equal when EqualityComparer<T>.Default finds their entries equal. The hash adds a constant to
 * the entry's hash, so equal keys hash alike, which lets these keys serve in dictionaries and
 * sets.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SelectedEntryKey<T>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T selectedDomainEntry;

    [DebuggerHidden]
    public SelectedEntryKey(T selectedDomainEntry)
    {
        this.selectedDomainEntry = selectedDomainEntry;
    }

    public T SelectedDomainEntry
    {
        get
        {
            return selectedDomainEntry;
        }
    }

    [DebuggerHidden]
    public override bool Equals(object obj)
    {
        // A null obj or a different type gives false, while two keys that both wrap null are
        // equal.
        return obj is SelectedEntryKey<T> messages
               && EqualityComparer<T>.Default.Equals(selectedDomainEntry, messages.selectedDomainEntry);
    }

    [DebuggerHidden]
    public override int GetHashCode()
    {
        var num = 118289539;
        var equalityComparer = EqualityComparer<T>.Default;
        var k = this;
        // A null entry hashes to 0 under the default comparer, which leaves just the constant.
        return num + equalityComparer.GetHashCode(k.selectedDomainEntry);
    }

    [DebuggerHidden]
    public override string ToString()
    {
        var arg = new object[1];
        arg[0] = selectedDomainEntry;
        return string.Format("SelectedDomainEntry = {0}", arg);
    }
}
