using System;

/// <summary>
/// An assembly or namespace that was searched for marked types holds none.
/// </summary>
public sealed class NoTypesFoundException : Exception
{
    public NoTypesFoundException(string message)
        : base(message)
    {
    }
}
