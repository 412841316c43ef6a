public sealed class PluginRegistry
{
    private readonly ResultList <IPluginDescriptor> _plugins;

    public PluginRegistry()
    {
        _plugins = new ResultList <IPluginDescriptor>();
        Plugins.Add(new RateImporter());
        Plugins.Add(new ReportDescriptor());
    }

    public ResultList <IPluginDescriptor> Plugins => _plugins;
}
