using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

/// <summary>
/// One listener of the message manager: it holds the listener weakly (a collected listener makes
/// the subscription dead), delivers on the listener's dispatcher, and carries the state set by
/// Activate, Suspend and Unregister. SetState records a state; Update makes it the one in force.
/// </summary>
public sealed class Subscription
{
    private readonly Dispatcher _dispatcher;
    private readonly UniqueIntKey _key;
    private readonly WeakReference<IWeakEventListener> _listener;
    private readonly bool _requiresInitialized;
    private readonly Synchronizer _synchronizer;
    private SubscriptionState _state = SubscriptionState.Delivering;
    private SubscriptionState _requestedState = SubscriptionState.Delivering;
    private long _deliveryCount;

    public Subscription(Dispatcher dispatcher, UniqueIntKey key, IWeakEventListener listener, bool requiresInitialized)
    {
        _dispatcher = dispatcher;
        _key = key;
        _listener = new WeakReference<IWeakEventListener>(listener);
        _requiresInitialized = requiresInitialized;
        _synchronizer = new Synchronizer(dispatcher);
    }

    public UniqueIntKey GetKey() => _key;

    public bool HasKey() => _key != null;

    public bool RequiresInitialized() => _requiresInitialized;

    public bool IsAlive() => _listener.TryGetTarget(out _) && (_dispatcher == null || !_dispatcher.HasShutdownStarted);

    public SubscriptionState GetState() => _state;

    public void SetState(SubscriptionState state)
    {
        _requestedState = state;
    }

    public void Update()
    {
        _state = _requestedState;
    }

    public Synchronizer GetSynchronizer() => _synchronizer;

    public long GetDeliveryCount() => Interlocked.Read(ref _deliveryCount);

    /// <summary>
    /// Counts a delivery attempt; runs on the listener's dispatcher before the state is read.
    /// </summary>
    public void BeginDelivery()
    {
        Interlocked.Increment(ref _deliveryCount);
    }

    public void Deliver(Views.MessageType messageType, string[] tags)
    {
        if (_listener.TryGetTarget(out IWeakEventListener listener))
        {
            listener.ReceiveWeakEvent(typeof(MessageManager), this, new MessageEventArgs(messageType, tags));
        }
    }

    /// <summary>
    /// Runs work for one subscription one at a time, on its dispatcher when it has one.
    /// </summary>
    public sealed class Synchronizer
    {
        private readonly Dispatcher _dispatcher;
        private readonly object _gate = new object();

        internal Synchronizer(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Queues the action on the dispatcher (or runs it here when there is none); false when the
        /// dispatcher is shutting down and the action cannot run.
        /// </summary>
        public bool TryInvoke(Action action)
        {
            if (_dispatcher == null)
            {
                using (Lock())
                {
                    action();
                }
                return true;
            }
            if (_dispatcher.HasShutdownStarted)
            {
                return false;
            }
            _dispatcher.BeginInvoke(new Action(() =>
            {
                using (Lock())
                {
                    action();
                }
            }));
            return true;
        }

        public IDisposable Lock()
        {
            Monitor.Enter(_gate);
            return new Releaser(_gate);
        }

        private sealed class Releaser : IDisposable
        {
            private object _gate;

            public Releaser(object gate)
            {
                _gate = gate;
            }

            public void Dispose()
            {
                object gate = Interlocked.Exchange(ref _gate, null);
                if (gate != null)
                {
                    Monitor.Exit(gate);
                }
            }
        }
    }
}
