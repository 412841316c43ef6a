using System;

/// <summary>
/// Thrown when stored data was written by a newer format version than this program reads.
/// </summary>
public sealed class VersionMismatchException : Exception
{
    public VersionMismatchException(string message)
        : base(message)
    {
    }
}
