/*
 * Issues keys from a shared counter that Interlocked.Increment raises atomically, so the first key
 * is 1.
 */
using System.Threading;
using PortfolioManager.Util;

public sealed partial class UniqueIntKey : TypeSafeIntKeyBase
{
    private static int s_id = 0;

    private UniqueIntKey(int key)
        : base(key)
    {
    }

    public static UniqueIntKey Next()
    {
        return new UniqueIntKey(Interlocked.Increment(ref s_id));
    }
}
