using System;
using System.IO;
using System.Xml.Serialization;

namespace PortfolioManager.AppSetting
{
    /// <summary>
    /// Represents developer settings.
    /// </summary>
    /// <remarks>
    /// This class is NOT read-only.
    /// </remarks>
    [Serializable]
    public sealed class DeveloperGeneralSettings : IReadOnlyDeveloperGeneralSettings
    {
        /// <summary>
        /// Maximum rolling backup database files permissible.
        /// </summary>
        [XmlElement(ElementName = "MaximumDatabaseRollingBackups")]
        public int MaximumDatabaseRollingBackups { get; set; }

        /// <summary>
        /// Delay in seconds used to throttle alert-scanning frequency.
        /// </summary>
        [XmlElement(ElementName = "AlertScanTaskDelayInSeconds")]
        public int AlertScanTaskDelayInSeconds { get; set; }

        /// <summary>
        /// Maximum log entries on log monitor view.
        /// </summary>
        [XmlElement(ElementName = "MaxLogEntries")]
        public int MaxLogEntries { get; set; }

        /// <summary>
        /// Raw (maybe with environment variables) path to the directory
        /// for JIT profiles.
        /// </summary>
        [XmlElement(ElementName = "RawJitProfileDirectoryPath")]
        public string RawJitProfileDirectoryPath { get; set; }

        /// <summary>
        /// Raw (maybe with environment variables) path to the application's
        /// database file.
        /// </summary>
        [XmlElement(ElementName = "RawDatabaseFilePath")]
        public string RawDatabaseFilePath { get; set; }

        /// <summary>
        /// Raw (maybe with environment variables) path to the application's
        /// license file.
        /// </summary>
        [XmlElement(ElementName = "RawLicenseFilePath")]
        public string RawLicenseFilePath { get; set; }

        /// <summary>
        /// SMTP server the crash report is mailed through; empty (the default) names none, and a
        /// report sent without one fails with a message.
        /// </summary>
        [XmlElement(ElementName = "CrashReportSmtpHost")]
        public string CrashReportSmtpHost { get; set; }

        /// <summary>
        /// Port of the crash report's SMTP server.
        /// </summary>
        [XmlElement(ElementName = "CrashReportSmtpPort")]
        public int CrashReportSmtpPort { get; set; }

        /// <summary>
        /// Address the crash report is mailed to.
        /// </summary>
        [XmlElement(ElementName = "CrashReportRecipient")]
        public string CrashReportRecipient { get; set; }

        public DeveloperGeneralSettings()
        {
            this.CrashReportSmtpHost = string.Empty;
            this.CrashReportSmtpPort = 25;
            this.CrashReportRecipient = string.Empty;
            this.MaximumDatabaseRollingBackups = 10;
            this.AlertScanTaskDelayInSeconds = 10;
            this.MaxLogEntries = 300;
            // The %userprofile% token is stored unexpanded so the setting is not tied to one
            // user's folder. It is expanded only by the Get methods.
            this.RawJitProfileDirectoryPath = Path.Combine("%userprofile%", "Documents");
            // Path.Combine inserts the platform separator, which gives
            // %userprofile%\Documents\PortfolioManager\PortfolioManager.Lin on Windows.
            this.RawLicenseFilePath = Path.Combine("%userprofile%", "Documents", "PortfolioManager", "PortfolioManager.Lin");
            this.RawDatabaseFilePath = Path.Combine("%userprofile%", "Documents", "PortfolioManager", "PORTFOLIO_MANAGER.FDB");
        }

        /// <summary>
        /// Expand environment variable and get JIT directory.
        /// </summary>
        public string GetExpandedJitProfileDirectoryPath()
        {
            // ExpandEnvironmentVariables leaves unknown variables as written and throws
            // ArgumentNullException for a null raw path, which can happen if deserialization
            // clears it.
            return Environment.ExpandEnvironmentVariables(this.RawJitProfileDirectoryPath);
        }

        /// <summary>
        /// Expand environment variable and get the database file path.
        /// </summary>
        public string GetExpandedDatabaseFilePath()
        {
            return Environment.ExpandEnvironmentVariables(this.RawDatabaseFilePath);
        }

        /// <summary>
        /// Expand environment variable and get the license file path.
        /// </summary>
        public string GetExpandedLicenseFilePath()
        {
            return Environment.ExpandEnvironmentVariables(this.RawLicenseFilePath);
        }
    }
}
