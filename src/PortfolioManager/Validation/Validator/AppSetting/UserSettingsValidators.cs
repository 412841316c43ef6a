using PortfolioManager.AppSetting;

namespace PortfolioManager.Validation.Validator.AppSetting
{
    /// <summary>
    /// Checks the general settings the settings editor saves: the "General" rule set of
    /// BackupPathValidator (backup directory, display precisions).
    /// </summary>
    public sealed class UserGeneralSettingsValidator : ValidatorBase
    {
        public UserGeneralSettingsValidator(IReadOnlyUserGeneralSettings settings)
        {
            ValidateObject<IReadOnlyUserGeneralSettings, BackupPathValidator>(nameof(UserGeneralSettings), settings, "General");
        }
    }

    /// <summary>
    /// Checks the ticker data settings: quote limits and the ticker data directory.
    /// </summary>
    public sealed class UserTickerDataSettingsValidator : ValidatorBase
    {
        public UserTickerDataSettingsValidator(IReadOnlyUserTickerDataSettings settings)
        {
            ValidateObject<IReadOnlyUserTickerDataSettings, UserTickerDataSettingsRules>(nameof(UserTickerDataSettings), settings, "Default");
        }
    }

    /// <summary>
    /// Checks the data feed settings: the download limits of the "NumericUpDown" rule set.
    /// </summary>
    public sealed class UserDataFeedSettingsValidator : ValidatorBase
    {
        public UserDataFeedSettingsValidator(IReadOnlyUserDataFeedSettings settings)
        {
            ValidateObject<IReadOnlyUserDataFeedSettings, UserDataFeedSettingsRules>(nameof(UserDataFeedSettings), settings, "NumericUpDown");
        }
    }

    /// <summary>
    /// The portfolio management settings have no rules of their own in the program: they are
    /// always valid, so this validator reports no errors.
    /// </summary>
    public sealed class UserPortfolioManagementSettingsValidator : ValidatorBase
    {
        public UserPortfolioManagementSettingsValidator(IReadOnlyUserPortfolioManagementSettings settings)
        {
        }
    }
}
