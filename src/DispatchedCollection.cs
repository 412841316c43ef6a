/*
 * Keeps a live observable list and a backup list that lags one write behind, so threads not yet
 * notified of the latest change keep reading the earlier state. Write replays the previous mutator
 * onto the backup, stores the new one, raises a generation counter and applies it to the live
 * list. Resulting change events go to subscribers grouped by dispatcher, and the raising thread
 * waits for marshalled handlers. Each thread records in a thread-local the generation it was last
 * notified of; Read, the snapshot property and enumeration compare it with the current generation
 * to choose live or backup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;

public abstract class DispatchedCollection<T> : INotifyCollectionChanged, INotifyPropertyChanged, IEnumerable<T>, IDisposable
{
    private int __isDisposed;
    private readonly ReaderWriterLockWrapper __readerWriterLock = new ReaderWriterLockWrapper();
    /// <summary>
    /// Per thread, the generation whose notification last ran on that thread; compared with
    /// _generation to choose the live or backup list for that thread.
    /// </summary>
    private readonly ThreadLocal<int?> __dispatchedGeneration = new ThreadLocal<int?>();
    private int _generation;
    private readonly ObservableRangeCollection<T> _collection;
    private readonly ObservableRangeCollection<T> _backupCollection;
    /// <summary>
    /// The latest mutator, kept so the next Write can replay it onto the backup; null until the
    /// first Write.
    /// </summary>
    private Action<ObservableRangeCollection<T>> _collectionToBackupCallback;
    private readonly PropertyDependencyTree<Dispatcher, NotifyCollectionChangedEventHandler> __collectionChangedEvent;
    private readonly PropertyDependencyTree<Dispatcher, PropertyChangedEventHandler> __PropertyChangedEvent;
    private int _collectionSnapshotGeneration;
    private ListSnapshot<T> _collectionSnapshot;
    private int _backupCollectionSnapshotGeneration;
    private ListSnapshot<T> _backupCollectionSnapshot;

    protected DispatchedCollection(IEnumerable<T> value)
    {
        _generation = 0;
        _collection = new ObservableRangeCollection<T>(value);
        _collection.CollectionChanged += this.__CollectionChanged;
        ((INotifyPropertyChanged) _collection).PropertyChanged += this.__PropertyChanged;
        _backupCollection = new ObservableRangeCollection<T>();
        _collectionToBackupCallback = null;
        __collectionChangedEvent = PropertyDependencyTree<Dispatcher, NotifyCollectionChangedEventHandler>.Create(
            () => new HashSet<NotifyCollectionChangedEventHandler>());
        __PropertyChangedEvent = PropertyDependencyTree<Dispatcher, PropertyChangedEventHandler>.Create(
            () => new HashSet<PropertyChangedEventHandler>());
        _collectionSnapshotGeneration = _generation;
        _collectionSnapshot = new ListSnapshot<T>(_collection);
        _backupCollectionSnapshotGeneration = _generation;
        _backupCollectionSnapshot = new ListSnapshot<T>(_backupCollection);
    }

    private void __CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Handlers below may run on other threads while this thread waits for them; if they read,
        // they would block on a write lock still held here.
        if (this.__readerWriterLock.GetLock().IsWriteLockHeld)
            this.__readerWriterLock.GetLock().ExitWriteLock();

        Queue<DispatcherOperation> dispatcherOperations = new Queue<DispatcherOperation>();
        
        foreach (var pair in this.__collectionChangedEvent)
        {
            // Handlers subscribed from another dispatcher's thread are queued there at DataBind
            // priority; those under a null key or this thread's own dispatcher run directly on the
            // raising thread.
            if (pair.Key != null && !pair.Key.CheckAccess())
            {
                DispatcherOperation a = pair.Key.BeginInvoke(DispatcherPriority.DataBind,
                    new Action(() =>
                    {
                        // Stamps that dispatcher thread with the generation current when the
                        // delegate runs, so reads made inside its handlers go to the live list.
                        __dispatchedGeneration.Value = this._generation;
                        foreach (NotifyCollectionChangedEventHandler handler in pair.Value)
                            handler(this, e);
                    }));

                dispatcherOperations.Enqueue(a);
            }
            else
            {
                this.__dispatchedGeneration.Value = this._generation;
                foreach (NotifyCollectionChangedEventHandler handler in pair.Value)
                    handler(this, e);
            }
        }

        // Blocks until each marshalled handler has finished or been aborted, so this call returns
        // only after all subscribers have seen the change.
        __WaitForOperationsToComplete(dispatcherOperations);
    }

    private void __PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (this.__readerWriterLock.GetLock().IsWriteLockHeld)
            this.__readerWriterLock.GetLock().ExitWriteLock();

        Queue<DispatcherOperation> dispatcherOperations = new Queue<DispatcherOperation>();

        foreach (var pair in this.__PropertyChangedEvent)
        {
            if (pair.Key != null && !pair.Key.CheckAccess())
            {
                DispatcherOperation a = pair.Key.BeginInvoke(DispatcherPriority.DataBind,
                    new Action(() =>
                    {
                        __dispatchedGeneration.Value = this._generation;
                        foreach (PropertyChangedEventHandler handler in pair.Value)
                            handler(this, e);
                    }));

                dispatcherOperations.Enqueue(a);
            }
            else
            {
                this.__dispatchedGeneration.Value = this._generation;
                foreach (PropertyChangedEventHandler handler in pair.Value)
                    handler(this, e);
            }
        }

        __WaitForOperationsToComplete(dispatcherOperations);
    }

    private static void __WaitForOperationsToComplete(Queue<DispatcherOperation> dispatcherOperations)
    {
        while (dispatcherOperations.Count > 0)
        {
            var operation = dispatcherOperations.Dequeue();
            // Operations that already completed or were aborted are skipped; Wait returns once
            // each remaining one is done.
            if (operation.Status == DispatcherOperationStatus.Aborted ||
                operation.Status == DispatcherOperationStatus.Completed)
                continue;

            operation.Wait();
        }
    }

    protected void Read(Action<ObservableRangeCollection<T>> mutator)
    {
        CheckNotDisposed();
        Read(e =>
        {
            mutator(e);
            return (object) null;
        });
    }

    protected TResult Read<TResult>(Func<ObservableRangeCollection<T>, TResult> mutator)
    {
        TResult result = default;
        CheckNotDisposed();
        using (this.__readerWriterLock.AcquireReadLock())
        {
            // A thread caught up with the latest write reads the live list; one still behind reads
            // the backup, onto which every mutator except the latest has been replayed.
            if (this.__isMutatedCollection)
            {
                result = mutator(this._collection);
            }
            else
            {
                result = mutator(this._backupCollection);
            }
        }

        return result;
    }

    protected void Write(Action<ObservableRangeCollection<T>> mutator)
    {
        CheckNotDisposed();
        Write(e =>
        {
            mutator(e);
            return (object) null;
        });
    }

    protected TResult Write<TResult>(Func<ObservableRangeCollection<T>, TResult> mutator)
    {
        CheckNotDisposed();
        // The upgradeable read lock is taken first and the write lock inside it; both are released
        // as the using blocks end.
        using (this.__readerWriterLock.AcquireUpgradeableReadLock())
        using (this.__readerWriterLock.AcquireWriteLock())
        {
            // Replays the previous write onto the backup, so afterwards it lags the live list by
            // exactly the write about to happen.
            if (_collectionToBackupCallback != null)
            {
                _collectionToBackupCallback(_backupCollection);
            }

            // Each mutator therefore runs twice, now on the live list and at the next Write on the
            // backup, so it must make the same change both times; the backup run's result is
            // discarded.
            _collectionToBackupCallback = (collection) =>
            {
                mutator(collection);
            };

            // The generation rises before the live change so notification handlers stamp threads
            // with the new value. Example: after two writes _generation is 2, the backup holds
            // only the first write, and a thread stamped 1 reads the backup.
            _generation++;
            return mutator(_collection);
        }
    }

    public AbstractReadOnlyCollection<T> BaseCollectionSnapshot
    {
        get
        {
            CheckNotDisposed();
            using (this.__readerWriterLock.AcquireUpgradeableReadLock())
            {
                if (this.__isMutatedCollection)
                {
                    // Rebuilt only when a write happened since the cached snapshot was made;
                    // otherwise repeated calls return the same object.
                    if (this._generation > this._collectionSnapshotGeneration)
                    {
                        this._collectionSnapshot = new ListSnapshot<T>(this._collection);
                        this._collectionSnapshotGeneration = _generation;
                    }
                    return _collectionSnapshot;
                }

                // The backup belongs to one generation earlier, clamped at zero before any write.
                // Example: _generation 3 with a backup snapshot at 1 gives 2 > 1, so the backup
                // snapshot is rebuilt and tagged 2.
                var generation = this._generation > 0 ? this._generation - 1 : this._generation;
                if (generation > this._backupCollectionSnapshotGeneration)
                {
                    this._backupCollectionSnapshot = new ListSnapshot<T>(this._backupCollection);
                    this._backupCollectionSnapshotGeneration = generation;
                }
                return _backupCollectionSnapshot;
            }
        }
    }

    private bool __isMutatedCollection
    {
        get
        {
            // A thread never notified is stamped with the current generation on first use, so it
            // reads the live list until a later write passes that stamp.
            if (!__dispatchedGeneration.Value.HasValue)
            {
                __dispatchedGeneration.Value = this._generation;
                return true;
            }

            return (__dispatchedGeneration.Value.Value == this._generation);
        }
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged
    {
        add
        {
            CheckNotDisposed();
            using (this.__readerWriterLock.AcquireUpgradeableReadLock())
                this.__collectionChangedEvent.Add(Dispatcher.FromThread(Thread.CurrentThread), value);
        }

        remove
        {
            CheckNotDisposed();
            using (this.__readerWriterLock.AcquireUpgradeableReadLock())
                this.__collectionChangedEvent.Remove(Dispatcher.FromThread(Thread.CurrentThread), value);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            CheckNotDisposed();
            using (this.__readerWriterLock.AcquireUpgradeableReadLock())
                this.__PropertyChangedEvent.Add(Dispatcher.FromThread(Thread.CurrentThread), value);
        }

        remove
        {
            CheckNotDisposed();
            using (this.__readerWriterLock.AcquireUpgradeableReadLock())
                this.__PropertyChangedEvent.Remove(Dispatcher.FromThread(Thread.CurrentThread), value);
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        CheckNotDisposed();
        return this.BaseCollectionSnapshot.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        CheckNotDisposed();
        return this.GetEnumerator();
    }

    protected virtual void CheckNotDisposed()
    {
        if (__isDisposed == 1)
            throw new ObjectDisposedException(this.GetType().FullName);
    }

    public void Dispose()
    {
        Dispose3(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose3(bool isDisposing)
    {
        if (Interlocked.CompareExchange(ref __isDisposed, 1, 0) == 1)
            return;

        if (isDisposing)
            this.__readerWriterLock.Dispose();
    }
}
