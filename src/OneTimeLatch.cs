/*
 * Thread-safe flag held in an int (1 when set) and changed only by atomic compare-and-swap.
 */
using System;
using System.Threading;

public sealed class OneTimeLatch
{
    private int state;

    public OneTimeLatch(bool isSet)
    {
        state = Convert.ToInt32(isSet);
    }

    public bool IsSet()
    {
        return state == 1;
    }

    public bool TryAcquire()
    {
        // Only one caller can succeed until the next Release resets the state to 0.
        return Interlocked.CompareExchange(ref state, 1, 0) == 0;
    }

    public bool Release()
    {
        return Interlocked.CompareExchange(ref state, 0, 1) == 1;
    }
}
