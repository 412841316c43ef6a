using System;

/// <summary>
/// Event data that carries a single value.
/// </summary>
public sealed class ValueEventArgs<T0> : EventArgs
{
    /// <summary>
    /// Set once in the constructor; handlers can read the value but not replace it.
    /// </summary>
    private readonly T0 value;

    public ValueEventArgs(T0 value)
    {
        this.value = value;
    }

    /// <summary>
    /// Returns the carried value.
    /// </summary>
    public T0 GetValue()
    {
        return value;
    }
}
