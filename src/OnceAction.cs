/*
 * Runs a wrapped action the first time RunOnce is called only.
 */
using System;

internal sealed class OnceAction
{
    private bool hasRun;
    private readonly Action action;

    public OnceAction(Action action)
    {
        hasRun = false;
        this.action = action;
    }

    public void RunOnce()
    {
        if (!hasRun)
        {
            action();
            // The flag is set only after the action returns, so an action that throws runs again
            // on the next call.
            hasRun = true;
        }
    }
}
