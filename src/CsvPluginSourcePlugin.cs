using System;
using System.Threading;
using PortfolioManager.ImportTransaction.Core.Plugin;

/// <summary>
/// A CSV source plugin chosen in the wizard: each request creates the plugin from its info (with
/// its saved settings restored) and asks it for the text.
/// </summary>
public sealed class CsvPluginSourcePlugin : ICsvSourcePlugin
{
    private readonly CsvSourcePluginInfo _pluginInfo;

    public CsvPluginSourcePlugin(CsvSourcePluginInfo pluginInfo)
    {
        _pluginInfo = pluginInfo;
    }

    public Result<string> GetCsvText(CancellationToken cancellationToken, Action<string> updateLoadingMessage)
    {
        return _pluginInfo.CreateCsvSourcePlugin().GetCsvText(cancellationToken, updateLoadingMessage);
    }
}
