using System;

/// <summary>
/// Runs the action on subscribe only while the condition holds; no property name is passed on.
/// </summary>
public sealed class ConditionalSubscription : IMessageSubscriber
{
    private readonly Func<bool> condition;
    private readonly Action action;

    public ConditionalSubscription(Func<bool> condition, Action action)
    {
        this.condition = condition;
        this.action = action;
    }

    public void Subscribe(Action<string> callback)
    {
        if (this.condition())
        {
            this.action();
        }
    }
}
