using System;
using System.IO;
using PortfolioManager.AppSetting;
using Xunit;

namespace PortfolioManager.Tests.Startup
{
    public class AppSettingsStoreTests
    {
        [Fact]
        public void WritesEverySettingsFileIntoTheSettingsFolderAndReadsTheSavedValuesBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pm-tests-" + Guid.NewGuid().ToString("N"));
            string settingsFolder = Path.Combine(folder, "App Settings");
            Directory.CreateDirectory(settingsFolder);
            // The store takes "App Settings" under the current folder when it already holds a .json
            // file, and keeps that relative path, so the test stays in the folder while it runs.
            File.WriteAllText(Path.Combine(settingsFolder, "Placeholder.json"), "{}");
            string previous = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            try
            {
                AppSettingsStore store = AppSettingsStore.Instance;
                Assert.Equal(12, Directory.GetFiles(settingsFolder, "*.json").Length);

                bool backup = !store.UserGeneralSettings.BackupDatabaseOnStartup;
                store.UserGeneralSettings = new UserGeneralSettings { BackupDatabaseOnStartup = backup };
                store.SaveSettings();
                store.UserGeneralSettings = new UserGeneralSettings { BackupDatabaseOnStartup = !backup };
                store.LoadSettings();
                Assert.Equal(backup, store.UserGeneralSettings.BackupDatabaseOnStartup);
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
                Directory.Delete(folder, true);
            }
        }
    }
}
