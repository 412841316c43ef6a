using System;

/// <summary>
/// Thrown when a value holds a state (enum member) that the code does not handle.
/// </summary>
public class UnknownStateException : Exception
{
    public UnknownStateException(object state, string message)
        : base(message)
    {
        State = state;
    }

    /// <summary>The unhandled state.</summary>
    public object State { get; }
}
