using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Wraps the chosen data feed so it can serve as a key that compares by value rather than by
/// reference.
/// </summary>
internal sealed class DataFeedBox<T>
{
    [DebuggerHidden]
    public DataFeedBox(T selectedDataFeed)
    {
        this.selectedDataFeed = selectedDataFeed;
    }

    public T SelectedActiveDataFeed => this.selectedDataFeed;

    [DebuggerHidden]
    public override bool Equals(Object o)
    {
        // Boxes with a different T fail the cast and compare unequal even when the wrapped values
        // match.
        var x = o as DataFeedBox<T>;
        if (null == x) return false;
        return EqualityComparer<T>.Default.Equals(this.selectedDataFeed, x.selectedDataFeed);
    }

    [DebuggerHidden]
    public override int GetHashCode()
    {
        unchecked
        {
            // A seed that differs from the other boxes keeps equal wrapped values from hashing
            // alike across box types.
            var hash = (int)-850590239;
            hash = hash + EqualityComparer<T>.Default.GetHashCode(this.selectedDataFeed);
            return hash;
        }
    }

    [DebuggerHidden]
    public override string ToString()
    {
        // A null feed formats as an empty value after the prefix rather than throwing.
        return string.Format("Key: {0}", this.selectedDataFeed != null ? this.selectedDataFeed.ToString() : null);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T selectedDataFeed;
}
