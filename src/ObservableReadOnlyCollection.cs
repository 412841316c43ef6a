/*
 * Wraps a list as a read-only collection that still raises change notifications: if the wrapped
 * list itself reports collection or property changes, the constructor subscribes to them and the
 * handlers re-raise each event with this wrapper as sender. Subscriptions to the two events are
 * kept in private delegate fields that are updated lock-free, and the raise methods read those
 * fields once before invoking.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;

public sealed class ObservableReadOnlyCollection<T0> : ReadOnlyCollection<T0>, INotifyCollectionChanged, INotifyPropertyChanged
{
    private NotifyCollectionChangedEventHandler collectionChanged;

    private PropertyChangedEventHandler propertyChanged;

    public ObservableReadOnlyCollection(IList<T0> list) : base(list)
    {
        // The source list is only observed when it implements these interfaces; a plain list gives
        // a wrapper whose events never fire. Through these subscriptions the source keeps a
        // reference to this wrapper, and none is removed in this class.
        var observable = list as INotifyCollectionChanged;
        if (observable != null)
        {
            observable.CollectionChanged += this.SomeListChangedEventHandler;
        }
        var notifying = list as INotifyPropertyChanged;
        if (notifying != null)
        {
            notifying.PropertyChanged += this.SomeListPropertyChangedEventHandler;
        }
    }

    /// <summary>
    /// Implemented explicitly, so subscribers reach this event only through an
    /// INotifyCollectionChanged reference.
    /// </summary>
    event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
    {
        add
        {
            this.AddCollectionChangedHandler(value);
        }
        remove
        {
            this.RemoveCollectionChangedHandler(value);
        }
    }

    protected void AddCollectionChangedHandler(NotifyCollectionChangedEventHandler value)
    {
        var original = this.collectionChanged;
        NotifyCollectionChangedEventHandler comparand;
        // Compare-and-swap loop: build the combined delegate from a snapshot and store it only if
        // the field still holds that snapshot; if another thread changed it meanwhile,
        // CompareExchange returns the newer value and the loop retries with it, so no concurrent
        // subscription is lost.
        do
        {
            comparand = original;
            var newValue = (NotifyCollectionChangedEventHandler)Delegate.Combine(comparand, value);
            original = System.Threading.Interlocked.CompareExchange(ref collectionChanged, newValue, comparand);
        } while (original != comparand);
    }
    protected void RemoveCollectionChangedHandler(NotifyCollectionChangedEventHandler value)
    {
        var original = this.collectionChanged;
        NotifyCollectionChangedEventHandler comparand;
        do
        {
            comparand = original;
            var newValue = (NotifyCollectionChangedEventHandler)Delegate.Remove(comparand, value);
            original = System.Threading.Interlocked.CompareExchange(ref collectionChanged, newValue, comparand);
        } while (original != comparand);
    }
    protected void OnCollectionChanged(NotifyCollectionChangedEventArgs value)
    {
        // The null-conditional reads the field once, so a handler list emptied by another thread
        // after the check cannot cause a null invocation.
        this.collectionChanged?.Invoke(this, value);
    }
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add
        {
            this.AddPropertyChangedHandler(value);
        }
        remove
        {
            this.RemovePropertyChangedHandler(value);
        }
    }

    protected void AddPropertyChangedHandler(PropertyChangedEventHandler value)
    {
        var original = this.propertyChanged;
        PropertyChangedEventHandler comparand;
        do
        {
            comparand = original;
            var newValue = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
            original = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newValue, comparand);
        } while (original != comparand);
    }
    protected void RemovePropertyChangedHandler(PropertyChangedEventHandler value)
    {
        var original = this.propertyChanged;
        PropertyChangedEventHandler comparand;
        do
        {
            comparand = original;
            var newValue = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
            original = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newValue, comparand);
        } while (original != comparand);
    }
    protected void OnPropertyChanged(PropertyChangedEventArgs value)
    {
        this.propertyChanged?.Invoke(this, value);
    }
    private void SomeListChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
    {
        this.OnCollectionChanged(e);
    }
    private void SomeListPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
    {
        this.OnPropertyChanged(e);
    }
}
