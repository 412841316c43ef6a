/*
 * The same two settings-change callbacks as IObjectSettingsConsumer, for reference-data-listening
 * views.
 */
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.ObjectSetting;

public interface IPluginSettingsConsumer : IReferenceDataListener, IView
{
    void OnObjectSettingsChanged(IObjectSettings settings);
    void OnPluginSettingsChanged(ICustomPluginSettings settings);
}
