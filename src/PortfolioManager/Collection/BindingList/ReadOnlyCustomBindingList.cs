/*
 * Exposes a CustomBindingList<T> as a read-only list for data binding and passes its change
 * notifications on. The ReadOnlyCollection<T> base reads items straight from the outer list, so
 * reads always show its current contents. The IBindingList members either report the outer list's
 * sort and search state or refuse add, remove, sort and index requests. The constructor subscribes
 * to four notification sources on the outer list and re-raises each one through this instance's
 * own handler fields, with this instance as sender.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace PortfolioManager.Collection.BindingList
{
    public sealed class ReadOnlyCustomBindingList<T> : ReadOnlyCollection<T>, IBindingList, IDelegateSubscriber, INotifyCollectionChanged, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// The wrapped list. It supplies the items through the base class, the sort and search
        /// state, Find, and every notification this class forwards.
        /// </summary>
        readonly CustomBindingList<T> outerList;
        event ListChangedEventHandler listChanged;
        /// <summary>
        /// A plain delegate field rather than an event. Outside code can reach it only through
        /// AddHandler and RemoveHandler.
        /// </summary>
        ChangeHandler itemChanged;
        event NotifyCollectionChangedEventHandler collectionChanged;
        event PropertyChangedEventHandler propertyChanged;
        #endregion
        #region IBindingList implementation
        /// <summary>
        /// Binding consumers may edit existing items, because AllowEdit is true. They cannot add or
        /// remove rows here, because AllowNew and AllowRemove are false.
        /// </summary>
        bool IBindingList.AllowEdit
        {
            get
            {
                return true;
            }
        }
        bool IBindingList.AllowNew
        {
            get
            {
                return false;
            }
        }
        bool IBindingList.AllowRemove
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Sorting is refused here, but these getters still report any sort already applied to the
        /// outer list.
        /// </summary>
        bool IBindingList.IsSorted
        {
            get
            {
                return outerList.IsSorted;
            }
        }
        ListSortDirection IBindingList.SortDirection
        {
            get
            {
                return outerList.SortDirection;
            }
        }
        PropertyDescriptor IBindingList.SortProperty
        {
            get
            {
                return outerList.SortProperty;
            }
        }
        bool IBindingList.SupportsChangeNotification
        {
            get
            {
                return outerList.SupportsChangeNotification;
            }
        }
        bool IBindingList.SupportsSearching
        {
            get
            {
                return outerList.SupportsSearching;
            }
        }
        /// <summary>
        /// This returns false even if the outer list sorts, so binding consumers should not try
        /// ApplySort, which throws.
        /// </summary>
        bool IBindingList.SupportsSorting
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// All five unsupported operations throw NotSupportedException with the same looked-up
        /// message.
        /// </summary>
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException(ResourceStrings.Lookup(-467428516));
        }
        object IBindingList.AddNew()
        {
            throw new NotSupportedException(ResourceStrings.Lookup(-467428516));
        }
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException(ResourceStrings.Lookup(-467428516));
        }
        /// <summary>
        /// Searching is handed to the outer list. The returned index is valid here too, because the
        /// base class reads the outer list in the same order.
        /// </summary>
        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            return outerList.FindByProperty(property, key);
        }
        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException(ResourceStrings.Lookup(-467428516));
        }
        void IBindingList.RemoveSort()
        {
            throw new NotSupportedException(ResourceStrings.Lookup(-467428516));
        }
        /// <summary>
        /// The add accessor uses a lock-free compare-and-swap loop. CompareExchange returns the
        /// field's value from just before the swap. If another thread changed the field after it
        /// was read, that value differs from n2, and the loop retries with the newer chain.
        /// Example: on the first subscription n2 is null, Combine(null, value) gives value, and the
        /// swap succeeds if the field is still null.
        /// </summary>
        public event ListChangedEventHandler ListChanged
        {
            add
            {
                ListChangedEventHandler n1 = this.listChanged;
                ListChangedEventHandler n2;
                do
                {
                    n2 = n1;
                    ListChangedEventHandler value2 = (ListChangedEventHandler)Delegate.Combine(n2, value);
                    n1 = System.Threading.Interlocked.CompareExchange<ListChangedEventHandler>(ref this.listChanged, value2, n2);
                } while (n1 != n2);
            }
            // This runs the same loop with Delegate.Remove. Removing the only handler leaves the
            // field null, and removing a handler that is absent leaves the chain unchanged.
            remove
            {
                ListChangedEventHandler n1 = this.listChanged;
                ListChangedEventHandler n2;
                do
                {
                    n2 = n1;
                    ListChangedEventHandler value2 = (ListChangedEventHandler)Delegate.Remove(n2, value);
                    n1 = System.Threading.Interlocked.CompareExchange<ListChangedEventHandler>(ref this.listChanged, value2, n2);
                } while (n1 != n2);
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// The outer list must not be null, because its members are used here straight away. The
        /// handlers added here are never detached, so while the outer list stays reachable, it
        /// keeps this wrapper reachable.
        /// </summary>
        public ReadOnlyCustomBindingList(CustomBindingList<T> outerList)
            : base(outerList)
        {
            this.outerList = outerList;
            // Subscribers see this wrapper as the sender, not the outer list.
            this.outerList.ListChanged += (object sender, ListChangedEventArgs e) =>
            {
                OnListChanged(this, e);
            };
            // Item-level changes arrive through the outer list's AddHandler mechanism rather than
            // through an event.
            this.outerList.AddHandler(new ChangeHandler((object sender, ListChangedArgs e) =>
            {
                OnItemChanged(this, e);
            }));
            this.outerList.CollectionChanged += OuterList_CollectionChanged;
            this.outerList.PropertyChanged += (object sender, PropertyChangedEventArgs e) =>
            {
                OnPropertyChanged(this, e);
            };
        }
        #endregion
        #region Public methods
        /// <summary>
        /// With no subscribers the field is null, so the method returns early instead of invoking
        /// null.
        /// </summary>
        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (listChanged == null)
                return;
            this.listChanged(sender, e);
        }
        /// <summary>
        /// This uses the same compare-and-swap loop as the event accessors, so concurrent
        /// registrations are not lost.
        /// </summary>
        public void AddHandler(ChangeHandler handler)
        {
            ChangeHandler n1 = this.itemChanged;
            ChangeHandler n2;
            do
            {
                n2 = n1;
                ChangeHandler value2 = (ChangeHandler)Delegate.Combine(n2, handler);
                n1 = System.Threading.Interlocked.CompareExchange<ChangeHandler>(ref this.itemChanged, value2, n2);
            } while (n1 != n2);
        }
        public void RemoveHandler(ChangeHandler handler)
        {
            ChangeHandler n1 = this.itemChanged;
            ChangeHandler n2;
            do
            {
                n2 = n1;
                ChangeHandler value2 = (ChangeHandler)Delegate.Remove(n2, handler);
                n1 = System.Threading.Interlocked.CompareExchange<ChangeHandler>(ref this.itemChanged, value2, n2);
            } while (n1 != n2);
        }
        /// <summary>
        /// The handler is copied to a local first, so a concurrent RemoveHandler between the null
        /// check and the call cannot leave a null to invoke.
        /// </summary>
        void OnItemChanged(object sender, ListChangedArgs e)
        {
            ChangeHandler handler = itemChanged;
            if (handler == null)
                return;
            handler(sender, e);
        }
        /// <summary>
        /// This is the same lock-free add and remove pattern as ListChanged, applied to
        /// collection-change subscribers.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                NotifyCollectionChangedEventHandler n1 = this.collectionChanged;
                NotifyCollectionChangedEventHandler n2;
                do
                {
                    n2 = n1;
                    NotifyCollectionChangedEventHandler value2 = (NotifyCollectionChangedEventHandler)Delegate.Combine(n2, value);
                    n1 = System.Threading.Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref this.collectionChanged, value2, n2);
                } while (n1 != n2);
            }
            remove
            {
                NotifyCollectionChangedEventHandler n1 = this.collectionChanged;
                NotifyCollectionChangedEventHandler n2;
                do
                {
                    n2 = n1;
                    NotifyCollectionChangedEventHandler value2 = (NotifyCollectionChangedEventHandler)Delegate.Remove(n2, value);
                    n1 = System.Threading.Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref this.collectionChanged, value2, n2);
                } while (n1 != n2);
            }
        }
        /// <summary>
        /// Subscribers receive the outer list's event arguments unchanged. Only the sender is
        /// replaced.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (collectionChanged == null)
                return;
            this.collectionChanged(sender, e);
        }
        /// <summary>
        /// This is the same lock-free add and remove pattern, applied to property-change
        /// subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler n1 = this.propertyChanged;
                PropertyChangedEventHandler n2;
                do
                {
                    n2 = n1;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(n2, value);
                    n1 = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value2, n2);
                } while (n1 != n2);
            }
            remove
            {
                PropertyChangedEventHandler n1 = this.propertyChanged;
                PropertyChangedEventHandler n2;
                do
                {
                    n2 = n1;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(n2, value);
                    n1 = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value2, n2);
                } while (n1 != n2);
            }
        }
        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyChanged == null)
                return;
            this.propertyChanged(sender, e);
        }
        /// <summary>
        /// This is a named method rather than a lambda, but it does the same job: it re-raises the
        /// outer list's collection change with this wrapper as sender.
        /// </summary>
        private void OuterList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnCollectionChanged(this, e);
        }
        #endregion
    }
}
