using System;
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DataFeed.Core.Engine;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Publishes events.
/// </summary>
/// <seealso cref="System.IDisposable" />
public sealed partial class DataFeedSession : IDisposable
{
    #region Private members
    
    private bool _disposed;
    /// <summary>
    /// The session owns this engine. Dispose2 disposes it, and no member touches it after disposal
    /// except ClearEngineMessages.
    /// </summary>
    private readonly DataFeedEngine _core;

    #endregion
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="DataFeedSession" /> class.
    /// </summary>
    /// <param name="viewDispatcher">The view dispatcher.</param>
    /// <param name="databaseModel">The database model.</param>
    /// <param name="userObjectID">The user object ID.</param>
    public DataFeedSession(Dispatcher viewDispatcher, DataSource databaseModel, TypeSafeObjectID<UserObject> userObjectID)
    {
        // Each session builds its own engine from the dispatcher, data source and user ID, so two
        // sessions never share engine state.
        _core = new DataFeedEngine(viewDispatcher, databaseModel, userObjectID);
    }
    
    #endregion
    #region Public Observables

    /// <summary>
    /// Gets the feed engine messages.
    /// </summary>
    /// <value>The feed engine messages.</value>
    public ProxyList<StatusMessage> DataFeedEngineMessages
    {
        get
        {
            ThrowIfDisposed();
            // Each read creates a new proxy over the engine's message list, unlike
            // DataFeedGroupInfos, which hands out the engine's own list.
            return _core.DataFeedEngineMessages.CreateProxy();
        }
    }

    /// <summary>
    /// Gets the group infos.
    /// </summary>
    /// <value>The group infos.</value>
    public ProxyList<DataFeedGroupInfo> DataFeedGroupInfos
    {
        get
        {
            ThrowIfDisposed();
            // Every caller gets the same engine-held list instance.
            return _core.DataFeedGroupInfos;
        }
    }

    #endregion
    #region Public methods

    /// <summary>
    /// Clears the messages.
    /// </summary>
    public void ClearEngineMessages()
    {
        _core.DataFeedEngineMessages.Clear();
    }

    /// <summary>
    /// Gets the ticker data.
    /// </summary>
    /// <param name="exchangeCode">The exchange code.</param>
    /// <param name="tickerName">Name of the ticker.</param>
    /// <returns>The ticker data result.</returns>
    public Result<LazyProviderBase> GetTickerDataBySymbol(string exchangeCode, string tickerName)
    {
        ThrowIfDisposed();
        // The symbol-based lookups take an exchange code and ticker name. The key-based ones go
        // through the engine's cached loaders instead.
        return _core.GetDataRequirements().LoadTickerData(exchangeCode, tickerName);
    }

    /// <summary>
    /// Gets the ticker data.
    /// </summary>
    /// <param name="tickerKey">The ticker key.</param>
    /// <returns>The ticker data result.</returns>
    public Result<LazyProviderBase> GetTickerDataByKey(TickerKey tickerKey)
    {
        ThrowIfDisposed();
        return _core.GetDataRequirements().LoadCachedTickerData(tickerKey);
    }

    /// <summary>
    /// Gets the ticker data.
    /// </summary>
    /// <param name="tickerKey">The ticker key.</param>
    /// <param name="dateRange">The date range.</param>
    /// <returns>The ticker data result.</returns>
    public Result<LazyProviderBase> GetTickerDataByKeyWithOptions(TickerKey tickerKey, IDateRange dateRange)
    {
        ThrowIfDisposed();
        return _core.GetDataRequirements().LoadCachedTickerDataInRange(tickerKey, dateRange);
    }

    /// <summary>
    /// Gets the ticker data.
    /// </summary>
    /// <param name="exchangeCode">The exchange code.</param>
    /// <param name="tickerName">Name of the ticker.</param>
    /// <param name="dateRange">The date range.</param>
    /// <returns>The ticker data result.</returns>
    public Result<LazyProviderBase> GetTickerDataBySymbolWithOptions(string exchangeCode, string tickerName, IDateRange dateRange)
    {
        ThrowIfDisposed();
        return _core.GetDataRequirements().LoadTickerDataInRange(exchangeCode, tickerName, dateRange);
    }

    /// <summary>
    /// Reloads the data.
    /// </summary>
    public void ReloadData()
    {
        ThrowIfDisposed();
        // A reload runs Initialize again, not Start. Restarting is ResetEngine's job.
        _core.Initialize();
    }

    /// <summary>
    /// Resets the engine.
    /// </summary>
    public void ResetEngine()
    {
        ThrowIfDisposed();
        // A reset maps to Start and a shutdown to Stop, so a stopped engine is brought back
        // through ResetEngine.
        _core.Start();
    }

    /// <summary>
    /// Shuts the engine down.
    /// </summary>
    public void ShutdownEngine()
    {
        ThrowIfDisposed();
        _core.Stop();
    }

    /// <summary>
    /// Adds a subscription.
    /// </summary>
    /// <param name="groupKey">The group key.</param>
    public void AddSubscription(DataFeedGroupKey groupKey)
    {
        ThrowIfDisposed();
        // The change is only queued. The group is marked running when the engine processes the
        // queue, not on return.
        _core.QueueMarkRunning(groupKey);
    }

    /// <summary>
    /// Removes a subscription.
    /// </summary>
    /// <param name="groupKey">The group key.</param>
    public void RemoveSubscription(DataFeedGroupKey groupKey)
    {
        ThrowIfDisposed();
        // Removing a subscription marks the group pending rather than deleting it, so the group
        // can be queued as running again later.
        _core.QueueMarkPending(groupKey);
    }

    #endregion
    #region Dispose methods

    /// <summary>
    /// Throws an exception if this object has been disposed.
    /// </summary>
    protected void ThrowIfDisposed()
    {
        // The message names the runtime type, which is always DataFeedSession because the class is
        // sealed.
        if (_disposed) throw new ObjectDisposedException(GetType().FullName);
    }

    /// <summary>
    /// Releases the resources used by this object.
    /// </summary>
    public void Dispose()
    {
        // Dispose always passes true, so the engine is released on this path.
        Dispose2(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases the resources used by this object.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release managed resources.</param>
    protected void Dispose2(bool disposing)
    {
        // Repeated calls do nothing after the first, so the engine is never disposed twice.
        if (!_disposed)
        {
            if (disposing && _core != null)
            {
                _core.Dispose();
            }
            // The flag is set even if disposing is false, so every guarded member throws
            // ObjectDisposedException afterwards.
            _disposed = true;
        }
    }

    #endregion
}
