/*
 * Names a plugin and returns a Func building its job factory for a manager and session.
 */
using System;

public interface IPluginDescriptor {
    string Name { get; }
    string Description { get; }
    Func<IJobFactory> CreateFactory(DocumentPanelManager manager, UserSession session);
}
