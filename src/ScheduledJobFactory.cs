using System;

public sealed class ScheduledJobFactory : IPluginDescriptor
{
    public string Name
    {
        get
        {
            return IncomeChartViewPanel.EncodedLookupKeyOne;
        }
    }

    public string Description
    {
        get
        {
            return IncomeChartViewPanel.EncodedLookupKeyTwo;
        }
    }

    /// <summary>
    /// Each call of the returned delegate makes a new, refreshed view model, so no instance is
    /// shared between callers.
    /// </summary>
    public Func<IJobFactory> CreateFactory(DocumentPanelManager documentPanelManager, UserSession userSession)
    {
        return () =>
        {
            var job = new IncomeChartViewPanel(documentPanelManager, userSession);
            job.Refresh();
            return job;
        };
    }
}
