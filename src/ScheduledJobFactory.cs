using System;

public sealed class ScheduledJobFactory : IPluginDescriptor
{
    public string Name
    {
        get
        {
            return ScheduledJobViewModel.EncodedLookupKeyOne;
        }
    }

    public string Description
    {
        get
        {
            return ScheduledJobViewModel.EncodedLookupKeyTwo;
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
            var job = new ScheduledJobViewModel(documentPanelManager, userSession);
            job.Refresh();
            return job;
        };
    }
}
