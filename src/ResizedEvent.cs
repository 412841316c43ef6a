/// <summary>
/// Holds one Value and compares by value, so equal payloads give equal instances and equal hashes.
/// </summary>
internal sealed class ResizedEvent<T0>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 value;

    [System.Diagnostics.DebuggerHidden]
    public ResizedEvent(T0 Value)
    {
        this.value = Value;
    }

    public T0 Value
    {
        [System.Diagnostics.DebuggerHidden]
        get
        {
            return this.value;
        }
    }

    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj)
    {
        var that = obj as ResizedEvent<T0>;
        return that != null && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.value, that.value);
    }

    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        int hash = 290985578;
        // A null value hashes to zero under the default comparer, which leaves just the seed.
        // Equal values add the same amount, so GetHashCode stays consistent with Equals.
        hash = hash + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.value);
        return hash;
    }

    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        return $"ResizedEvent {{ Size = {this.value} }}";
    }
}
