using System.ComponentModel;
using PortfolioManager.DataFeed.Core.Plugin;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DataFeed.Core.Plugin.Setting.Common;
using PortfolioManager.ObjectSetting;

/// <summary>Editable settings of a data feed plug-in.</summary>
public sealed class DataFeedSettingsWrapper<T0> : IDataFeedSettings, IEditableObject where T0 : DataFeedBase
{
    /// <summary>The settings common to all data feeds.</summary>
    private readonly CommonSettings _CommonSettings;

    /// <summary>The kind of plug-in settings in use.</summary>
    private readonly ExpressionMode _PluginSettingsType;

    /// <summary>The simple plug-in settings.</summary>
    private readonly SettingsRegistry<T0> _SimpleSettings;

    /// <summary>The custom plug-in settings.</summary>
    private ICustomPluginSettings _CustomPluginSettings;

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="DataFeedSettingsWrapper{T0}"/>
    /// class.
    /// </summary>
    /// <param name="pluginSettingsType">The kind of plug-in settings in use.</param>
    public DataFeedSettingsWrapper(ExpressionMode pluginSettingsType)
    {
        _CommonSettings = new CommonSettings();
        _PluginSettingsType = pluginSettingsType;
        _SimpleSettings = new SettingsRegistry<T0>();
        // The custom settings are never null after construction unless a caller passes null to the
        // setter.
        SetCustomPluginSettings(new CustomPluginSettings());
    }

    /// <summary>Gets the settings common to all data feeds.</summary>
    public CommonSettings CommonSettings => _CommonSettings;

    /// <summary>Gets the kind of plug-in settings in use.</summary>
    public ExpressionMode PluginSettingsType => _PluginSettingsType;

    /// <inheritdoc />
    IObjectSettings IDataFeedSettings.SimplePluginSettings => GetSimpleSettings();

    /// <summary>Gets the simple plug-in settings.</summary>
    public SettingsRegistry<T0> GetSimpleSettings()
    {
        return _SimpleSettings;
    }

    /// <summary>Gets the custom plug-in settings.</summary>
    public ICustomPluginSettings CustomPluginSettings => _CustomPluginSettings;

    /// <summary>Sets the custom plug-in settings.</summary>
    public void SetCustomPluginSettings(ICustomPluginSettings customPluginSettings)
    {
        _CustomPluginSettings = customPluginSettings;
    }

    /// <summary>Restores the settings from the specified data feed.</summary>
    /// <param name="dataFeed">The data feed to restore the settings from.</param>
    public void RestoreSettings(DataFeedBase dataFeed)
    {
        // The cast throws if dataFeed is not a T0, and that happens before the common settings are
        // restored.
        GetSimpleSettings().RestoreSettings((T0)dataFeed);
        CommonSettings.RestoreSettings(dataFeed);
    }

    /// <inheritdoc />
    public void BeginEdit()
    {
        // The common settings always take part in the edit; only the simple or the custom set
        // joins them, chosen by the mode fixed at construction.
        CommonSettings.BeginEdit();

        switch (PluginSettingsType)
        {
            case ExpressionMode.Simple:
                GetSimpleSettings().BeginEdit();
                break;
            case ExpressionMode.Custom:
                CustomPluginSettings.BeginEdit();
                break;
            default:
                // An unknown mode throws only after the common settings have already entered edit.
                throw new InvalidEnumException(PluginSettingsType, ResourceStrings.Lookup(-467404302));
        }
    }

    /// <inheritdoc />
    public void EndEdit()
    {
        // Ends the common settings first; the set not chosen by the mode is never touched.
        CommonSettings.EndEdit();

        switch (PluginSettingsType)
        {
            case ExpressionMode.Simple:
                GetSimpleSettings().EndEdit();
                break;
            case ExpressionMode.Custom:
                CustomPluginSettings.EndEdit();
                break;
            default:
                throw new InvalidEnumException(PluginSettingsType, ResourceStrings.Lookup(-467404414));
        }
    }

    /// <inheritdoc />
    public void CancelEdit()
    {
        // Cancels the common settings first, then cancels only the set chosen by the mode.
        CommonSettings.CancelEdit();

        switch (PluginSettingsType)
        {
            case ExpressionMode.Simple:
                GetSimpleSettings().CancelEdit();
                break;
            case ExpressionMode.Custom:
                CustomPluginSettings.CancelEdit();
                break;
            default:
                throw new InvalidEnumException(PluginSettingsType, ResourceStrings.Lookup(-467404388));
        }
    }
}
