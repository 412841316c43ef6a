using System;

/// <summary>
/// A data feed's service answered, but not with the data asked for (e.g. an unknown ticker).
/// </summary>
public sealed class DataFeedException : Exception
{
    public DataFeedException(string message)
        : base(message)
    {
    }
}
