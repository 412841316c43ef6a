using System;

/// <summary>
/// While the condition holds, runs the action on subscribe and then passes the fixed property
/// name to the callback; otherwise does nothing.
/// </summary>
public sealed class NamedConditionalSubscription : IMessageSubscriber
{
    private readonly Func<bool> condition;
    private readonly Action action;
    private readonly string name;

    public NamedConditionalSubscription(Func<bool> condition, Action action, string name)
    {
        this.condition = condition;
        this.action = action;
        this.name = name;
    }

    public void Subscribe(Action<string> callback)
    {
        if (this.condition())
        {
            this.action();
            callback(this.name);
        }
    }
}
