/*
 * Formats log messages with the caller's file name, member and line number through a resource
 * format string, and reads the head of a file appender's log.
 */
using System.IO;

public sealed class LogFileNameFormatter : LoggerBase
{
    /// <summary>
    /// Logs through the log4net logger named after this class.
    /// </summary>
    public LogFileNameFormatter()
        : base(typeof(LogFileNameFormatter).FullName)
    {
    }

    protected override string FormatMessage(string message, string filePath, string memberName, int lineNumber)
    {
        // Directory and extension are dropped, so a path ending in Orders.cs gives Orders.
        string fileName = Path.GetFileNameWithoutExtension(filePath);
        return string.Format(ResourceStrings.Lookup(-467505205), new object[] { fileName, memberName, lineNumber, message });
    }

    public static string FormatSuffix(int lineCount)
    {
        return LogFileTail.ReadFileAppenderHead(ResourceStrings.Lookup(-467505626), lineCount);
    }
}
