using System;

/// <summary>
/// Thrown where code meets a value of an enumeration that it has no case for; the value is kept
/// for the handler and the log.
/// </summary>
public sealed class InvalidEnumException : Exception
{
    public InvalidEnumException(object value, string message)
        : base(message)
    {
        Value = value;
    }

    /// <summary>
    /// The value that had no case.
    /// </summary>
    public object Value { get; }
}
