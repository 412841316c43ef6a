/*
 * Exposes developer-level general settings: the rolling backup count, the alert-scan delay, the
 * log size limit and the crash-report mail host, port and recipient. File paths are held in raw
 * form, and each has a matching method that returns its expanded form.
 */
namespace PortfolioManager.AppSetting
{
    public interface IReadOnlyDeveloperGeneralSettings
    {
        int MaximumDatabaseRollingBackups { get; set; }

        int AlertScanTaskDelayInSeconds { get; }

        int MaxLogEntries { get; }

        string RawJitProfileDirectoryPath { get; set; }

        string RawDatabaseFilePath { get; }

        string RawLicenseFilePath { get; }

        string CrashReportSmtpHost { get; }

        int CrashReportSmtpPort { get; }

        string CrashReportRecipient { get; }

        string GetExpandedJitProfileDirectoryPath();

        string GetExpandedDatabaseFilePath();

        string GetExpandedLicenseFilePath();
    }
}
