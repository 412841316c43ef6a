using System.IO;
using PortfolioManager.AppSetting;
using PortfolioManager.View.DesktopView.Base;

namespace PortfolioManager.Presenter.License
{
    /// <summary>
    /// A licence key as the licence provider verified it.
    /// </summary>
    public interface ILicenseKey
    {
        bool ValidLicense { get; }

        string LicensePurchasedTo { get; }
    }

    /// <summary>
    /// The licence window's file commands: choosing a licence key file, and loading or saving one
    /// (ELicenseCommand) through Receive.
    /// </summary>
    public interface ILicenseCommand : ICommandReceiver
    {
        /// <summary>
        /// The chosen file, or null or empty when none was chosen.
        /// </summary>
        string LoadLicenseFile(string fileName, string extension);
    }

    public enum ELicenseCommand
    {
        LoadLicense,
        SaveLicense,
    }

    internal static class Constants
    {
        internal static class UI
        {
            /// <summary>
            /// How often the licence window refreshes the computer identifier it shows.
            /// </summary>
            public const int UpdatePerformanceWindowsTitleBarIntervalInMilliseconds = 1000;
        }

        internal static class Install
        {
            /// <summary>
            /// Licence key files are kept beside the licence file the developer settings name.
            /// </summary>
            public static string LicenseKeysDirectory => Path.GetDirectoryName(AppSettingsStore.Instance.DeveloperGeneralSettings.GetExpandedLicenseFilePath());
        }
    }
}
