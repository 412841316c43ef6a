using PortfolioManager.Service.Gui;
using System;
using System.Drawing.Imaging;
using System.IO;

public sealed class ErrorReport
{
	private readonly LogFileNameFormatter logger;
		
	private readonly string caption;
		
	private readonly string productName;

	private readonly string recipients;

	private readonly bool includeScreenshot;

	private readonly int lineLimit;
		
	private readonly Optional<IMessageSender> attachments;
		
	private readonly string subject;
		
	private readonly string fromEmail;
		
	private readonly Exception exception;
		
	private readonly string logEntries;

	private readonly string screenshotPath;
		
	/// <summary>
	/// The mail server, its port and the recipient come from the developer settings; the other
	/// fields except the exception and log entries are fixed here.
	/// </summary>
	public ErrorReport(Exception exception)
	{
		this.logger = new LogFileNameFormatter();
		this.caption = "Exception for Trade Panel";
		this.productName = Views.ProductInfo.Name;
		this.recipients = AppSettingsStore.Instance.DeveloperGeneralSettings.CrashReportSmtpHost;
		this.includeScreenshot = true;
		this.lineLimit = AppSettingsStore.Instance.DeveloperGeneralSettings.CrashReportSmtpPort;
		this.attachments = ServiceRegistry.Registry;
		this.subject = AppSettingsStore.Instance.DeveloperGeneralSettings.CrashReportRecipient;
		this.fromEmail = "exceptions@tracker.example";
		this.exception = exception;
		// Log entries are read from developer settings when the report is created, not when it is
		// sent.
		this.logEntries = LogFileNameFormatter.FormatSuffix(AppSettingsStore.Instance.DeveloperGeneralSettings.MaxLogEntries);
		try
		{
			// The caption is embedded in the temp file name, so each report overwrites the same
			// screenshot file.
			this.screenshotPath = string.Format("{0}{1}ProgramScreenShot.png", Path.GetTempPath(), this.Caption);
			// Capture happens at construction, so the screenshot shows the desktop at the time the
			// report is built.
			ScreenCapture.SaveDesktopToFile(this.ScreenshotPath(), ImageFormat.Png);
		}
		catch (Exception ex)
		{
			// A failed capture leaves an empty path rather than throwing, so a report can still be
			// built without the image.
			this.screenshotPath = string.Empty;
			this.logger.LogError("Error when creating program screenshot", ex, "ExceptionEmailSenderOptions.cs", "ExceptionEmailSenderOptions", 89);
		}
	}
		
	public string Caption
	{
		get
		{
			return this.caption;
		}
	}

	/// <summary>
	/// The name the report gives the application in its mail subject and body: its caption.
	/// </summary>
	public string ApplicationName => Caption;

	public string ProductName
	{
		get
		{
			return this.productName;
		}
	}

	public string Recipients()
	{
		return this.recipients;
	}

	public bool IncludeScreenshot()
	{
		return this.includeScreenshot;
	}

	public int LineLimit()
	{
		return this.lineLimit;
	}
		
	public Optional<IMessageSender> Attachments()
	{
		return this.attachments;
	}
		
	public string Subject()
	{
		return this.subject;
	}
		
	public string FromEmail
	{
		get
		{
			return this.fromEmail;
		}
	}
		
	public Exception Exception
	{
		get
		{
			return this.exception;
		}
	}
		
	public string LogEntries
	{
		get
		{
			return this.logEntries;
		}
	}
		
	public string ScreenshotPath()
	{
		return this.screenshotPath;
	}
}
