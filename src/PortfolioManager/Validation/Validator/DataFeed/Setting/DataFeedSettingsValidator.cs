/*
 * Validates data feed settings against DataFeedSettingsRules, then checks the plugin settings in
 * the form the settings mode selects: simple settings go through an object settings validator
 * whose errors are merged in, and custom settings go through their own rules. The value must not
 * be null, because its members are read directly.
 */
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.Validation.Validator.ObjectSetting;

namespace PortfolioManager.Validation.Validator.DataFeed.Setting
{
  public sealed class DataFeedSettingsValidator : ValidatorBase
  {
    public DataFeedSettingsValidator(IDataFeedSettings value)
    {
      ValidateObject<IDataFeedSettings, DataFeedSettingsRules>(nameof(IDataFeedSettings), value, "Value");

      // A mode that is neither simple nor custom throws instead of being recorded as a validation
      // error.
      if (value.PluginSettingsType == ExpressionMode.Simple)
      {
        ObjectSettingsValidator pluginSettings = new ObjectSettingsValidator(nameof(IDataFeedSettings) + "." + nameof(IDataFeedSettings.SimplePluginSettings) ,value.SimplePluginSettings.Settings);
        MergeErrors(pluginSettings.Errors);
      }
      else if (value.PluginSettingsType == ExpressionMode.Custom)
        ValidateObject<ICustomPluginSettings, CustomPluginSettingsValidator>(nameof(IDataFeedSettings) + "." + nameof(IDataFeedSettings.CustomPluginSettings), value.CustomPluginSettings, "Value");
      else
        throw new InvalidEnumException(value.PluginSettingsType, "Unknown PluginSettingsTypeEnum");
    }
  }
}
