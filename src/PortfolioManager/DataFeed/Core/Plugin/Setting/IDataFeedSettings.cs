/*
 * Editable settings for a data feed. It holds common settings plus plugin settings in both a
 * simple IObjectSettings form and a custom form, and PluginSettingsType is an ExpressionMode
 * value. RestoreSettings takes a DataFeedBase.
 */
using PortfolioManager.DataFeed.Core.Plugin.Setting.Common;
using PortfolioManager.ObjectSetting;
using System.ComponentModel;

namespace PortfolioManager.DataFeed.Core.Plugin.Setting
{
    public interface IDataFeedSettings : IEditableObject
    {
        CommonSettings CommonSettings { get; }
        ExpressionMode PluginSettingsType { get; }
        IObjectSettings SimplePluginSettings { get; }
        ICustomPluginSettings CustomPluginSettings { get; }

        void RestoreSettings(
            DataFeedBase dataFeed
        );
    }
}
