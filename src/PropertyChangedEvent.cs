/// <summary>
/// Holds one Key value and compares by value. Two instances are equal when their keys match under
/// the default comparer for T0, and the hash follows the key, so instances work as dictionary or
/// set keys.
/// </summary>
internal sealed class PropertyChangedEvent<T0>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 key;

    [System.Diagnostics.DebuggerHidden]
    public PropertyChangedEvent(T0 Key)
    {
        this.key = Key;
    }

    public T0 Key
    {
        [System.Diagnostics.DebuggerHidden]
        get
        {
            return this.key;
        }
    }

    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj)
    {
        var that = obj as PropertyChangedEvent<T0>;
        // The as cast gives null for a null argument or any other type, so those compare unequal;
        // a null key equals only another null key.
        return that != null && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.key, that.key);
    }

    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        int hash = -974616018;
        hash = hash + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.key);
        return hash;
    }

    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        return $"PropertyChangedEvent {{ New = {this.key} }}";
    }
}
