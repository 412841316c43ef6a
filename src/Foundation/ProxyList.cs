using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;

/// <summary>
/// An observable list that background threads change while the user interface is bound to it:
/// every change takes the list's lock, and WPF is told to take the same lock when it reads the
/// list, so a binding on the UI thread never sees a half-made change.
/// </summary>
public class ProxyList<T> : ObservableCollection<T>, IDisposable
{
    private readonly object syncRoot = new object();
    private bool disposed;

    public ProxyList()
    {
        BindingOperations.EnableCollectionSynchronization(this, syncRoot);
    }

    public ProxyList(IEnumerable<T> items)
        : base(items)
    {
        BindingOperations.EnableCollectionSynchronization(this, syncRoot);
    }

    public object SyncRoot => syncRoot;

    /// <summary>
    /// A copy taken under the lock, safe to enumerate while other threads change the list.
    /// </summary>
    public List<T> ToList()
    {
        lock (syncRoot)
            return new List<T>(this);
    }

    protected override void InsertItem(int index, T item)
    {
        lock (syncRoot)
            base.InsertItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
        lock (syncRoot)
            base.RemoveItem(index);
    }

    protected override void SetItem(int index, T item)
    {
        lock (syncRoot)
            base.SetItem(index, item);
    }

    protected override void MoveItem(int oldIndex, int newIndex)
    {
        lock (syncRoot)
            base.MoveItem(oldIndex, newIndex);
    }

    protected override void ClearItems()
    {
        lock (syncRoot)
            base.ClearItems();
    }

    /// <summary>
    /// Ends the shared-lock arrangement with WPF; the items stay.
    /// </summary>
    public void Dispose()
    {
        if (disposed)
            return;
        disposed = true;
        BindingOperations.DisableCollectionSynchronization(this);
    }
}
