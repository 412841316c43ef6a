/*
 * Subscribe calls the callback with the stored name only when the condition delegate returns true
 * at that call; otherwise nothing happens.
 */
using System;

public sealed class ConditionalNamedSubscription : IMessageSubscriber
{
    private readonly string name;
    private readonly Func<bool> condition;

    public ConditionalNamedSubscription(Func<bool> condition, string name)
    {
        this.name = name;
        this.condition = condition;
    }

    public void Subscribe(Action<string> callback)
    {
        if (this.condition())
        {
            callback(this.name);
        }
    }
}
