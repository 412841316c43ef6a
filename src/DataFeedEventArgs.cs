/*
 * Immutable event data for a data feed change: an enabled flag, a numeric error code and an error
 * message, all fixed in the constructor.
 */
using System;

public sealed class DataFeedEventArgs : EventArgs
{
    private readonly bool isEnabled;
    private readonly int errorCode;
    private readonly string error;

    public DataFeedEventArgs(bool enabled, int code, string message)
    {
        isEnabled = enabled;
        errorCode = code;
        error = message;
    }

    public bool IsEnabled()
    {
        return isEnabled;
    }

    public int GetErrorCode()
    {
        return errorCode;
    }

    public string Error
    {
        get { return error; }
    }
}
