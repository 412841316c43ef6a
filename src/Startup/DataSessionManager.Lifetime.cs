using System;

/// <summary>
/// The start and end of the licence session manager. Its licence objects (the licence provider,
/// the account lookup and the trial) are made only by the hidden licence code, which is not part
/// of the sources: the manager starts with none, so no licence state is made here and the licence
/// and trial checks stay refused.
/// </summary>
public sealed partial class DataSessionManager
{
    private void Initialize()
    {
        initialized = true;
    }

    /// <summary>
    /// Every accessor first checks that the manager is still usable: after Dispose it hands out
    /// nothing.
    /// </summary>
    private void RaiseNotification()
    {
        if (disposed || !initialized)
        {
            throw new ObjectDisposedException(nameof(DataSessionManager));
        }
    }

    /// <summary>
    /// Ends the active connection and the trial; a second call does nothing.
    /// </summary>
    public void Dispose()
    {
        if (disposed)
        {
            return;
        }
        disposed = true;
        activeConnection?.Dispose();
        activeConnection = null;
        trialLicense?.Dispose();
        trialLicense = null;
    }
}
