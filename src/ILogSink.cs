/*
 * Logging sink with debug, info, warning and error levels; every method takes optional file,
 * member and line values, which default to empty strings and zero.
 */
using System;

public interface ILogSink {
    void Debug(string message, string file = "", string member = "", int line = 0);
    void LogInfo(string message, string file = "", string member = "", int line = 0);
    void LogWarning(string message, string file = "", string member = "", int line = 0);
    void LogError(string message, string file = "", string member = "", int line = 0);
    /// <summary>
    /// Error overload that also takes the exception being logged, placed before the optional
    /// location values.
    /// </summary>
    void LogError(string message, Exception senderException, string file = "", string member = "", int line = 0);
}
