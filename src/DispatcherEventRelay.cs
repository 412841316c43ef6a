/*
 * Relays message events to registered handlers, marshalling them onto a WPF Dispatcher when raised
 * from another thread. RaiseEvent either calls the handlers directly or posts a
 * Background-priority operation and records it. PurgeCompleted trims finished operations from the
 * front of that record, and WaitForPending blocks until all recorded ones have run. The relay
 * registers itself with a weak event manager at construction and carries an owner key, a state and
 * a flag for other code to read.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

public sealed class DispatcherEventRelay
{
    /// <summary>
    /// Posted dispatcher operations in posting order. Guarded by locking the queue itself, because
    /// RaiseEvent, PurgeCompleted and WaitForPending may run on different threads.
    /// </summary>
    private readonly Queue<DispatcherOperation> queue;
    private readonly Dispatcher currentDispatcher;
    private ObjectEventHandler handler;
    private readonly SyncLockRunner subscribers;
    private readonly UniqueIntKey owner;
    private readonly bool @switch;
    private SubscriptionState state;

    public DispatcherEventRelay(Dispatcher currentDispatcher, UniqueIntKey owner,
        IWeakEventListener listener, bool @switch)
    {
        this.queue = new Queue<DispatcherOperation>();
        this.subscribers = new SyncLockRunner();
        this.currentDispatcher = currentDispatcher;
        this.owner = owner;
        this.@switch = @switch;
        SetState(default(SubscriptionState));
        WeakEventManagerBase<DeliveryEventBinder, DispatcherEventRelay>.AddListener(this, listener);
    }

    public void AddHandler(ObjectEventHandler a)
    {
        // Lock-free update: the combined list replaces the field only if it still holds the
        // snapshot o; otherwise the loop retries with the newer list. RemoveHandler works the same
        // way.
        ObjectEventHandler b = handler;
        ObjectEventHandler o;
        do
        {
            o = b;
            ObjectEventHandler combined = (ObjectEventHandler)Delegate.Combine(o, a);
            b = Interlocked.CompareExchange(ref handler, combined, o);
        } while (!ReferenceEquals(b, o));
    }

    public void RemoveHandler(ObjectEventHandler a)
    {
        ObjectEventHandler b = handler;
        ObjectEventHandler o;
        do
        {
            o = b;
            ObjectEventHandler remaining = (ObjectEventHandler)Delegate.Remove(o, a);
            b = Interlocked.CompareExchange(ref handler, remaining, o);
        } while (!ReferenceEquals(b, o));
    }

    public SyncLockRunner GetSubscribers()
    {
        return subscribers;
    }

    public UniqueIntKey GetOwner()
    {
        return owner;
    }

    public bool HasOwner()
    {
        return GetOwner() != null;
    }

    public bool IsCrossThreadAllowed()
    {
        return @switch;
    }

    public SubscriptionState GetState()
    {
        return state;
    }

    public void SetState(SubscriptionState a)
    {
        state = a;
    }

    public void RaiseEvent(Views.MessageType
        kind, string[] values)
    {
        ObjectEventHandler b = handler;
        if (b != null)
        {
            MessageEventArgs parameter = new MessageEventArgs(kind, values);
            // With no dispatcher, or when the caller is already on its thread, handlers run
            // synchronously before RaiseEvent returns.
            if (currentDispatcher != null)
            {
                if (!currentDispatcher.CheckAccess())
                {
                    lock (queue)
                    {
                        // Handlers are posted, not awaited, so RaiseEvent returns at once.
                        // Recording the operation lets WaitForPending block on it later.
                        DispatcherOperation operation = currentDispatcher.BeginInvoke(b, DispatcherPriority.Background,
                            new object[] { this, parameter });
                        queue.Enqueue(operation);
                    }
                    return;
                }
            }

            b(this, parameter);
        }
    }

    public void PurgeCompleted()
    {
        lock (queue)
        {
            // Only a leading run of completed or aborted operations is removed. The first pending
            // one stops the scan, so finished operations behind it stay until it finishes too.
            while (queue.Count > 0)
            {
                DispatcherOperation a = queue.Peek();
                if (a.Status != DispatcherOperationStatus.Aborted &&
                    a.Status != DispatcherOperationStatus.Completed)
                {
                    break;
                }

                queue.Dequeue();
            }
        }
    }

    public void WaitForPending()
    {
        while (true)
        {
            DispatcherOperation a;
            lock (queue)
            {
                if (queue.Count == 0)
                {
                    break;
                }

                // The lock is released before waiting so RaiseEvent can keep enqueuing. The loop
                // ends only when it finds the queue empty, including operations added during the
                // wait.
                a = queue.Dequeue();
            }

            if (a.Status != DispatcherOperationStatus.Aborted)
            {
                if (a.Status != DispatcherOperationStatus.Completed)
                {
                    // On the dispatcher's own thread, a.Wait would block the very thread that must
                    // run the operation. An empty Background-priority Invoke is pushed instead, so
                    // queued work gets processed.
                    if (a.Dispatcher.Thread == Thread.CurrentThread)
                    {
                        Dispatcher b = a.Dispatcher;
                        b.Invoke(new Action(() => { }), DispatcherPriority.Background);
                    }
                    else
                    {
                        a.Wait();
                    }
                }
            }
        }
    }

    public bool HasHandlers()
    {
        return handler != null;
    }
}
