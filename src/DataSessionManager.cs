/*
 * Keeps one shared manager that holds three source objects and a current connection. Every getter
 * and the connection setter calls RaiseNotification before it reads or changes state.
 */
using System;

public sealed partial class DataSessionManager : IDisposable
{
    private static readonly DataSessionManager instance;
    private bool initialized;
    private bool disposed;
    private LicenseProxy licenseProxy;
    private LookupDispatcher lookupDispatcher;
    private TrialLicenseBase trialLicense;
    /// <summary>
    /// The manager owns this connection: SetActiveConnection disposes it when a different one
    /// replaces it.
    /// </summary>
    private DisposableConnection activeConnection;

    /// <summary>
    /// The constructor is private, so outside code reaches the manager only through GetInstance.
    /// </summary>
    private DataSessionManager()
    {
        Initialize();
    }

    public static DataSessionManager GetInstance()
    {
        return instance;
    }

    public LicenseProxy GetDocumentSource()
    {
        RaiseNotification();
        return licenseProxy;
    }

    public LookupDispatcher GetAccountSource()
    {
        RaiseNotification();
        return lookupDispatcher;
    }

    public TrialLicenseBase GetQuoteSource()
    {
        RaiseNotification();
        return trialLicense;
    }

    public DisposableConnection GetActiveConnection()
    {
        RaiseNotification();
        return activeConnection;
    }

    public void SetActiveConnection(DisposableConnection connection)
    {
        RaiseNotification();
        // Passing the instance already held does nothing, so a connection in use is not disposed.
        // Passing null disposes the current connection and clears the field.
        if (!ReferenceEquals(activeConnection, connection))
        {
            activeConnection?.Dispose();
            activeConnection = connection;
        }
    }
}
