/*
 * Names a plugin and returns a Func that creates its job factory for a panel manager and session.
 */
using System;

public interface IPluginInfo {
    string Name { get; }
    string Description { get; }
    Func<IJobFactory> CreateJobFactory(DocumentPanelManager manager, UserSession session);
}
