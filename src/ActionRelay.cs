using System;

/// <summary>
/// Runs the action on every subscribe; no property name is passed on to the callback.
/// </summary>
public sealed class ActionRelay : IMessageSubscriber
{
    private readonly Action action;

    public ActionRelay(Action action)
    {
        this.action = action;
    }

    public void Subscribe(Action<string> callback)
    {
        this.action();
    }
}
