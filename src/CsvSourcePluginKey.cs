using PortfolioManager.ImportTransaction.Core.Plugin;

/// <summary>
/// Key which identifies a CSV source plugin.
/// </summary>
public sealed class CsvSourcePluginKey : ChartEngine
{
    private readonly string _key;

    public CsvSourcePluginKey(CsvSourcePluginInfo pluginInfo)
    {
        // The key is formatted once from the plugin ID, so two plugins with the same ID produce
        // the same key.
        _key = string.Format(ResourceStrings.Lookup(-467502252), pluginInfo.ID);
    }

    public override string KeyText() => GetKey();

    public string GetKey()
    {
        return _key;
    }
}
