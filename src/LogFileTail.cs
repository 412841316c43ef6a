/*
 * Returns the first lineCount lines of the file written by the FileAppender named like the logger,
 * joined by newlines, or an empty string when no such appender or file exists.
 */
using System.Collections.Generic;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Core;

public static class LogFileTail
{
	public static string ReadFileAppenderHead(string loggerName, int lineCount)
	{
		// Appenders come from the logger's repository, and only those whose own Name equals
		// loggerName are kept.
		IEnumerable<FileAppender> enumerable = from x in Enumerable.OfType<FileAppender>(LogManager.GetLogger(loggerName).Logger.Repository.GetAppenders())
			where x.Name == loggerName
			select x;
		if (EnumerableExtensions.CountItems(enumerable) > 0)
		{
			// If several appenders match, the first one is used.
			FileAppender fileAppender = enumerable.First();
			if (System.IO.File.Exists(fileAppender.File))
			{
				IEnumerable<string> value = System.Linq.Enumerable.Take(new SharedFileLines(fileAppender.File), lineCount);
				return string.Join(System.Environment.NewLine, value);
			}
		}
		return string.Empty;
	}
}
