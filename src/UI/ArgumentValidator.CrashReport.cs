using System;
using Views;

/// <summary>
/// The piece of ArgumentValidator the application's unhandled-exception handlers call
/// (MainApplication.OnUnhandledException): the crash report window for the exception.
/// </summary>
public static partial class ArgumentValidator
{
    /// <summary>
    /// Shows the crash report (save as HTML or send by e-mail) for the exception, modally, so the
    /// handler exits the process only after the user has closed it.
    /// </summary>
    public static void ShowCrashReport(Exception exception)
    {
        new CrashReportWindow(new ErrorReport(exception)).ShowDialog();
    }
}
