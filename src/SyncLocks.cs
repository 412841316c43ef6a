/// <summary>
/// Provides one shared object that any code can lock on.
/// </summary>
internal static class SyncLocks
{
    public static readonly object SyncRoot = new object();
}
