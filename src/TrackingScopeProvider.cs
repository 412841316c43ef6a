/*
 * Gives each provider its own session key and uses it to activate, suspend or unregister that
 * session on the shared MessageManager. Each scope helper takes its begin step when it is
 * constructed and unregisters the session on Dispose, so it can wrap a using block.
 */
using System;

/// <summary>
/// Starts, suspends and ends message tracking for its own session key.
/// </summary>
public abstract class TrackingScopeProvider
{
    private readonly UniqueIntKey _session;

    protected TrackingScopeProvider()
    {
        // Each instance draws its key once, so every later call from this provider refers to the
        // same session.
        _session = UniqueIntKey.Next();
    }

    public UniqueIntKey GetSession()
    {
        return _session;
    }

    public void BeginTracking()
    {
        MessageManager manager = MessageManager.GetInstance();
        manager.Activate(GetSession());
    }

    public void BeginSuspension()
    {
        MessageManager manager = MessageManager.GetInstance();
        manager.Suspend(GetSession());
    }

    public void EndTracking()
    {
        MessageManager manager = MessageManager.GetInstance();
        manager.Unregister(GetSession());
    }

    public IDisposable BeginTrackingScope()
    {
        return new TrackingScope(this);
    }

    public IDisposable BeginSuspensionScope()
    {
        return new SuspensionScope(this);
    }

    private sealed class SuspensionScope : IDisposable
    {
        private readonly TrackingScopeProvider _provider;

        public SuspensionScope(TrackingScopeProvider provider)
        {
            _provider = provider;
            _provider.BeginSuspension();
        }

        public void Dispose()
        {
            // Ending a suspension scope unregisters the session, the same step a tracking scope
            // takes on Dispose.
            _provider.EndTracking();
        }
    }

    private sealed class TrackingScope : IDisposable
    {
        private readonly TrackingScopeProvider _provider;

        public TrackingScope(TrackingScopeProvider provider)
        {
            _provider = provider;
            _provider.BeginTracking();
        }

        public void Dispose()
        {
            _provider.EndTracking();
        }
    }
}
