/// <summary>
/// Holds a list of plugin descriptors that starts with one ScheduledJobFactory; Extensions returns
/// that same list, so callers can add to it.
/// </summary>
public sealed class ExtensionRegistry
{
    private readonly ResultList<IPluginDescriptor> _extensions;

    public ExtensionRegistry()
    {
        _extensions = new ResultList<IPluginDescriptor>();
        Extensions.Add(new ScheduledJobFactory());
    }

    public ResultList<IPluginDescriptor> Extensions => _extensions;
}
