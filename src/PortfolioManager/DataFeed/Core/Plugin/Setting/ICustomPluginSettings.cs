/*
 * Editable plugin settings stored as a settings string with a default string and changed through
 * ShowDialog. IEditableObject lets those edits be committed or cancelled.
 */
using PortfolioManager.DataFeed.Core.Plugin.Setting.Common;
using System.ComponentModel;

namespace PortfolioManager.DataFeed.Core.Plugin.Setting
{
    public interface ICustomPluginSettings : IEditableObject
    {
        string DefaultSettings { get; }
        string Settings { get; set; }

        void ShowDialog();
    }
}
