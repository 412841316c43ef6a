using System.Runtime.CompilerServices;

/// <summary>
/// Base for loggers that stamp each message with its caller; subclasses decide the layout in
/// FormatMessage.
/// </summary>
public abstract class LoggerBase : ILogSink
{
	private readonly log4net.ILog _logger;

	protected LoggerBase(string loggerName)
	{
		_logger = log4net.LogManager.GetLogger(loggerName);
	}

	protected abstract string FormatMessage(string message, string filePath, string methodName, int lineNo);

	/// <summary>
	/// The compiler fills file path, member name and line number at the call site, so callers pass
	/// only the message.
	/// </summary>
	public void Debug(string message, [CallerFilePath] string filePath = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNo = 0)
	{
		string msg = FormatMessage(message, filePath, methodName, lineNo);
		_logger.Debug(msg);
	}

	public void LogInfo(string message, [CallerFilePath] string filePath = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNo = 0)
	{
		string msg = FormatMessage(message, filePath, methodName, lineNo);
		_logger.Info(msg);
	}

	public void LogWarning(string message, [CallerFilePath] string filePath = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNo = 0)
	{
		string msg = FormatMessage(message, filePath, methodName, lineNo);
		_logger.Warn(msg);
	}

	public void LogError(string message, [CallerFilePath] string filePath = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNo = 0)
	{
		string msg = FormatMessage(message, filePath, methodName, lineNo);
		_logger.Error(msg);
	}

	/// <summary>
	/// The exception goes to log4net separately so its stack trace is kept apart from the formatted
	/// text.
	/// </summary>
	public void LogError(string message, System.Exception ex, [CallerFilePath] string filePath = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNo = 0)
	{
		string msg = FormatMessage(message, filePath, methodName, lineNo);
		_logger.Error(msg, ex);
	}
}
