/*
 * Holds an immutable status message stamped with its local creation time and a severity; the three
 * factory methods choose the severity, and FormattedMessage renders "timestamp : message".
 */
using System;
using Views;

public sealed class StatusMessage
{
    private readonly DateTime _dateTime;
    private readonly string _message;

    private StatusMessage(MessageSeverity type, string message)
    {
        // Local time taken at construction, which FormattedMessage prints with the current
        // culture's default DateTime format.
        _dateTime = DateTime.Now;
        _message = message;
        MessageType = type;
    }

    public static StatusMessage CreateInfo(string message)
    {
        return new StatusMessage(MessageSeverity.Info, message);
    }

    public static StatusMessage CreateError(string message)
    {
        return new StatusMessage(MessageSeverity.Error, message);
    }

    public static StatusMessage CreateWarning(string message)
    {
        return new StatusMessage(MessageSeverity.Warning, message);
    }

    public string FormattedMessage
    {
        get
        {
            var message = "{0} : {1}";
            return string.Format(message, GetTimestamp(), Message);
        }
    }

    public MessageSeverity MessageType { get; }

    public DateTime GetTimestamp()
    {
        return _dateTime;
    }

    public string Message => _message;
}
