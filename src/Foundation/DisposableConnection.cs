using System;

/// <summary>
/// An authenticated licence as the licence provider hands it out: bound to the computer it was
/// authenticated for. Only the licence provider (hidden code) makes one; whoever holds it disposes
/// it when it is replaced or uninstalled.
/// </summary>
public class DisposableConnection : IDisposable
{
    private readonly string computerId;
    private bool disposed;

    public DisposableConnection(string computerId)
    {
        this.computerId = computerId;
    }

    /// <summary>
    /// Identifier of the computer the licence was authenticated for.
    /// </summary>
    public string ComputerID => computerId;

    public bool IsDisposed => disposed;

    public void Dispose()
    {
        disposed = true;
        GC.SuppressFinalize(this);
    }
}
