/*
 * Describes a CSV source plugin type: its id, name, version and optional default settings are read
 * from the type by PluginMetadataReader. When defaults exist, the constructor stores them for the
 * session through a PluginSettingsEditor and throws if that fails. CreateCsvSourcePlugin then
 * makes fresh plugin instances and applies those settings to each one.
 */
using System;
using PortfolioManager.ObjectSetting;

namespace PortfolioManager.ImportTransaction.Core.Plugin
{
  public class CsvSourcePluginInfo
  {
    private readonly string _id;
    private readonly string _name;
    private readonly string _version;
    private readonly Optional<IObjectSettings> _settings;
    private readonly Type _pluginType;

    public CsvSourcePluginInfo(UserDataHolder session, Type pluginType)
    {
      this._pluginType = pluginType;

      this._id = PluginMetadataReader.GetPluginId(pluginType);

      this._name = PluginMetadataReader.GetPluginName(pluginType);

      this._version = PluginMetadataReader.GetPluginVersion(pluginType);

      this._settings = PluginMetadataReader.GetDefaultConfiguration(pluginType);

      if (this.Settings.HasValue())
      {
        // Built only after the id, name, version and settings fields are assigned, because the key
        // is made from this object.
        var pluginKey = new CsvSourcePluginKey(this);

        var settingsEditor = new PluginSettingsEditor(session.GetSession(), pluginKey, false);

        settingsEditor.SetSettings(this.Settings.Value.Settings);

        // A failed write makes the constructor throw, so no info object is produced.
        settingsEditor.Execute().ThrowOnError();
      }
    }

    public string ID => this._id;
    public string Name => this._name;
    public string Version => this._version;

    public Optional<IObjectSettings> Settings => this._settings;

    public Type PluginType => this._pluginType;

    public ICsvSourcePlugin CreateCsvSourcePlugin()
    {
      // Needs a public parameterless constructor on the plugin type; the cast throws
      // InvalidCastException if the type does not implement ICsvSourcePlugin.
      var importSourcePlugin = (ICsvSourcePlugin) Activator.CreateInstance(this.PluginType);

      // Each new instance receives the settings object read at construction; without defaults, the
      // instance is returned as created.
      if(this.Settings.HasValue())
        this.Settings.Value.RestoreSettings(importSourcePlugin);

      return importSourcePlugin;
    }
  }
}
