/*
 * Describes a plugin by the equity chart panel's identifier and title. Its factory builds a new
 * panel from the captured manager and session and refreshes it before returning it.
 */
using System;

public sealed class RateImporter : IPluginDescriptor
{
    public string Name
    {
        get
        {
            return EquityChartPanel.PanelIdentifier;
        }
    }

    public string Description
    {
        get
        {
            return EquityChartPanel.PanelTitle;
        }
    }

    public Func<IJobFactory> CreateFactory(DocumentPanelManager documentPanelManager, UserSession userSession)
    {
        var _documentPanelManager = documentPanelManager;
        var _userSession = userSession;

        return () =>
        {
            var Panel = new EquityChartPanel(_documentPanelManager, _userSession);
            Panel.Refresh();

            return Panel;
        };
    }
}
