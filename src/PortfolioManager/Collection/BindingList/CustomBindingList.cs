/*
 * Implements a binding list that reports every insertion, removal, replacement, clear and bulk
 * load through ListChanged, an optional ChangeHandler chain and CollectionChanged, all sent from
 * one sender that EventSenderOverride can replace. When T implements INotifyPropertyChanged, each
 * item's property changes are hooked and turned into ItemChanged events. In sorted mode, an edited
 * item that falls out of order is moved back with an ItemMoved/Move event. Sorting uses either a
 * property getter with a direction or a caller's Comparison, and while sorted, inserts ignore the
 * requested index and are placed by binary search. AddNew tracks one pending new item in
 * _addNewPos, which any later insert, removal or clear commits through EndNew.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PortfolioManager.Collection.BindingList
{
    public sealed partial class CustomBindingList<T> : CustomBindingListBaseCollection<T>, IBindingList, ICancelAddNew, IRaiseItemChangedEvents, IDependencyNotifier, INotifyPropertyChanged, IEventSenderOverride, IDelegateSubscriber, INotifyCollectionChanged
    {
        /// <summary>
        /// When false, ListChanged, the ChangeHandler chain and CollectionChanged are all
        /// suppressed, and item property changes are ignored.
        /// </summary>
        bool _raiseListChangedEvents = true;
        /// <summary>
        /// Index of the item created by AddNew that is still waiting to be committed or cancelled;
        /// -1 when there is none.
        /// </summary>
        int _addNewPos = -1;
        /// <summary>
        /// Filled from TypeDescriptor on the first named item property change, then reused to find
        /// the changed property's descriptor.
        /// </summary>
        PropertyDescriptorCollection properties;
        /// <summary>
        /// Set in the constructor only when T is assignable to INotifyPropertyChanged; it gates all
        /// hooking and unhooking of item handlers.
        /// </summary>
        bool _raisesItemChangedEvents = false;
        /// <summary>
        /// Once AllowNew has been set explicitly, the getter returns the stored value instead of
        /// falling back to whether AddingNew has handlers.
        /// </summary>
        bool _userSetAllowNew;
        bool _allowNew = true;
        bool _allowEdit = true;
        /// <summary>
        /// Cache for IndexOfWithBufferDecorator: the index found for the last item whose property
        /// changed.
        /// </summary>
        int _lastChangeIndex = -1;
        bool _allowRemove = true;
        private PropertyChangeNotifier _observableObject;
        /// <summary>
        /// Getter built from the sort property's name; used by the sort comparison and by the
        /// binary search in FindByProperty.
        /// </summary>
        Func<T, object> _linq_sortPropertyGetValue;
        /// <summary>
        /// Comparison used when SortMethodType is Comparison; SortDirection is not applied to it.
        /// </summary>
        Comparison<T> _customComparison;
        AddingNewEventHandler _addingNew;
        /// <summary>
        /// Second ListChanged channel, updated with compare-exchange loops in AddHandler and
        /// RemoveHandler.
        /// </summary>
        ChangeHandler _changeHandler;

        public CustomBindingList() : base()
        {
            ctor();
        }
        public CustomBindingList(IList<T> list) : base(list)
        {
            ctor();
        }

        #region Constructor
        /// <summary>
        /// Shared by both constructors; it creates the notifier first, because every property
        /// setter and Count notification goes through it.
        /// </summary>
        private void ctor()
        {
            _observableObject = new PropertyChangeNotifier(this);
            _observableObject.InitializeDependencies();
            _sortDirection = ListSortDirection.Ascending;
            _sortMethodType = SortMethodType.None;
            // If T cannot be created, AllowNew falls back to whether an AddingNew handler exists
            // (see the getter).
            _allowNew = ReflectionExtensions.IsInstantiable<T>();

            if (ReflectionExtensions.IsAssignable<INotifyPropertyChanged, T>())
            {
                _raisesItemChangedEvents = true;
                // Items supplied to the constructor never pass through InsertItem, so they are
                // hooked here.
                foreach (T item in GetBackingList()) HookPropertyChangedEvent(item);
            }
        }
        #endregion

        #region IBindingList members
        public void AddAddingNewHandler(AddingNewEventHandler value)
        {
            // AllowNew can depend on AddingNew handlers, so adding the first handler may flip it;
            // a Reset is raised only if it actually changed.
            bool wasAllowNew = AllowNew;
            _addingNew = (AddingNewEventHandler)Delegate.Combine(_addingNew, value);
            if (wasAllowNew != AllowNew) OnListChanged();
        }
        public void RemoveAddingNewHandler(AddingNewEventHandler value)
        {
            bool wasAllowNew = AllowNew;
            _addingNew = (AddingNewEventHandler)Delegate.Remove(_addingNew, value);
            if (wasAllowNew != AllowNew) OnListChanged();
        }
        protected void OnAddingNew(AddingNewEventArgs e)
        {
            if (_addingNew != null)
            {
                _addingNew(this, e);
            }
        }
        private object OnAddingNew()
        {
            // Handlers may set NewObject; a null result makes AddNewItem fall back to
            // Activator.CreateInstance.
            AddingNewEventArgs e = new AddingNewEventArgs(null);
            OnAddingNew(e);
            return e.NewObject;
        }
        private void OnCollectionChanged()
        {
          var evt =  new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(evt);
        }
        private void OnCollectionChanged(NotifyCollectionChangedAction changedAction, T item, int newIndex, int oldIndex)
        {
          var evt = new NotifyCollectionChangedEventArgs(changedAction, item, newIndex, oldIndex);
            OnCollectionChanged(evt);

        }
        private void OnCollectionChanged(NotifyCollectionChangedAction changedAction, T item, T oldItem, int index)
        {
          var evt = new NotifyCollectionChangedEventArgs(changedAction, item, oldItem, index);
            OnCollectionChanged(evt);

        }
        private void OnCollectionChanged(NotifyCollectionChangedAction changedAction, T item, int index)
        {
            var evt = new NotifyCollectionChangedEventArgs(changedAction, item, index);
            OnCollectionChanged(evt);
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs evt)
        {
            if (_raiseListChangedEvents)
            {
                // Every CollectionChanged overload ends here, so the suppression flag and the
                // sender override apply to all of them.
                CollectionChanged?.Invoke(EventSenderOverride ?? this, evt);
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event ListChangedEventHandler ListChanged;

        public void AddHandler(ChangeHandler handler)
        {
            // Lock-free add: read the chain, build a combined delegate, and publish it only if the
            // field still holds what was read. If another thread changed it in between,
            // CompareExchange returns that newer value and the loop retries with it.
            ChangeHandler temp = _changeHandler;
            ChangeHandler comparand;

            do
            {
                comparand = temp;

                ChangeHandler newVal = (ChangeHandler)Delegate.Combine(comparand, handler);

                temp = Interlocked.CompareExchange(ref _changeHandler, newVal, comparand);
            }
            while (temp != comparand);
        }
        public void RemoveHandler(ChangeHandler handler)
        {
            ChangeHandler temp = _changeHandler;
            ChangeHandler comparand;

            do
            {
                comparand = temp;

                // Same retry loop as AddHandler, but removing the handler instead of combining it.
                ChangeHandler newVal = (ChangeHandler)Delegate.Remove(comparand, handler);

                temp = Interlocked.CompareExchange(ref _changeHandler, newVal, comparand);
            }
            while (temp != comparand);
        }
        private void OnListChanged(ListChangedArgs evt)
        {
            if (_raiseListChangedEvents)
            {
                object senderOverrideOrSelf = EventSenderOverride ?? this;

                ListChanged?.Invoke(senderOverrideOrSelf, evt);
                // The ChangeHandler chain receives the same args object as ListChanged
                // subscribers, after them.
                _changeHandler?.Invoke(senderOverrideOrSelf, evt);
            }
        }
        private void OnListChanged(ListChangedType changedType, T item, int itemIndex)
        {
            ListChangedArgs evt = new ListChangedArgs(changedType, item, itemIndex);
            OnListChanged(evt);
        }
        private void OnListChanged(ListChangedType changedType, T item, int newIndex, int oldIndex)
        {
            ListChangedArgs evt = new ListChangedArgs(changedType, item, newIndex, oldIndex);
            OnListChanged(evt);
        }
        private void OnListChanged(ListChangedType changedType, T item, int itemIndex, PropertyDescriptor propDesc)
        {
            ListChangedArgs evt = new ListChangedArgs(changedType, item, itemIndex, propDesc);
            OnListChanged(evt);
        }

        /// <summary>
        /// (re-)raise the ListChanged event
        /// </summary>
        private void OnListChanged()
        {
            // A Reset with a default item and index -1 tells listeners to reread the whole list.
            OnListChanged(ListChangedType.Reset, default(T), -1);
        }

        /// <summary>
        /// Adds the items to the underlying collection without raising change events,
        /// hooking their property change events where supported.
        /// </summary>
        /// <param name="collection"></param>
        private void AddItems(IEnumerable<T> collection)
        {
            T item = default;
            foreach (T tempItem in collection)
            {
                item = tempItem;

                if (_raisesItemChangedEvents)
                {
                    HookPropertyChangedEvent(item);
                }

                // Calls the base InsertItem at the end of the list, bypassing the override, so
                // there are no per-item events, no sorted placement and no EndNew. Callers sort
                // and raise a single Reset afterwards.
                base.InsertItem(Count, item);
            }
        }

        /// <summary>
        /// Clears the Items
        /// </summary>
        private void UnhookAndClearItems()
        {
            T item = default;
            if (_raisesItemChangedEvents)
            {
                // Handlers are removed before clearing, so the cleared items no longer call back
                // into this list.
                foreach (var tempItem in GetBackingList())
                {
                    item = tempItem;
                    UnhookPropertyChangedEvent(item);
                }
            }
            base.ClearItems();
        }

        /// <summary>
        /// Clears the collection
        /// </summary>
        protected override void ClearItems()
        {
            // A pending AddNew item is committed, not cancelled, before the list is emptied.
            EndNew(_addNewPos);
            UnhookAndClearItems();
            // The Count change goes through the property notifier, which RaiseListChangedEvents
            // does not gate.
            RaisePropertyChanged(CountListChange, new PropertyValue<int>(Count));
            OnListChanged();
            OnCollectionChanged();
        }

        /// <summary>
        /// Inserts the item
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        protected override void InsertItem(int index, T item)
        {
            // Any insertion first commits a pending AddNew item.
            EndNew(_addNewPos);

            if (_raisesItemChangedEvents)
            {
                HookPropertyChangedEvent(item);
            }

            // When sorted, the requested index is ignored. A negative search result is the
            // complement of the insertion point; for example, -3 becomes ~(-3) = 2.
            if (IsSorted)
            {
                int newIndex = FindInsertIndex(item);
                int insertIndex = newIndex >= 0 ? newIndex : ~newIndex;

                base.InsertItem(insertIndex, item);
                {
                    // Events go out in a fixed order: the Count property change, then ListChanged,
                    // then CollectionChanged.
                    RaisePropertyChanged(CountInsert, new PropertyValue<int>(Count));

                    OnListChanged(ListChangedType.ItemAdded, item, insertIndex);
                    OnCollectionChanged(NotifyCollectionChangedAction.Add, item, insertIndex);
                }
            }
            else
            {
                base.InsertItem(index, item);
                {
                    RaisePropertyChanged(Countadd, new PropertyValue<int>(Count));
                    OnListChanged(ListChangedType.ItemAdded, item, index);
                    OnCollectionChanged(NotifyCollectionChangedAction.Add, item, index);
                }
            }
        }

        /// <summary>
        /// Removes the item at index.
        /// </summary>
        /// <param name="index"></param>
        protected override void RemoveItemAt(int index)
        {
            // With AllowRemove off, only the still-pending AddNew item may be removed, which is
            // the path CancelNew takes; removing anything else throws NotSupportedException.
            if (!AllowRemove)
            {
                if (_addNewPos < 0 || _addNewPos != index)
                {
                    throw new NotSupportedException();
                }
            }
            // EndNew runs after the check, so removing the pending item clears _addNewPos before
            // the item is removed.
            EndNew(_addNewPos);

            // The item is read before removal so it can be unhooked and reported in the events.
            T item = this[index];
            if (_raisesItemChangedEvents)
            {
                UnhookPropertyChangedEvent(item);
            }

            base.RemoveItemAt(index);
            {
                RaisePropertyChanged(CountRemoveAt, new PropertyValue<int>(Count));
                OnListChanged(ListChangedType.ItemDeleted, item, index);
                OnCollectionChanged(NotifyCollectionChangedAction.Remove, item, index);
            }
        }

        protected override void SetItem(int index, T item)
        {
            // Handlers move from the outgoing item to the incoming one before any event fires.
            if (_raisesItemChangedEvents)
            {
                UnhookPropertyChangedEvent(this[index]);
                HookPropertyChangedEvent(item);
            }

            T originalItem = this[index];

            // In sorted mode a replacement becomes a removal plus a sorted insert, reported as
            // ItemDeleted then ItemAdded, possibly at different indexes. No Count notification is
            // raised on this path.
            if (IsSorted)
            {
                base.RemoveItemAt(index);
                {
                    OnListChanged(ListChangedType.ItemDeleted, originalItem, index);
                    OnCollectionChanged(NotifyCollectionChangedAction.Remove, originalItem, index);
                }

                int newIndex = FindInsertIndex(item);
                int insertIndex = newIndex >= 0 ? newIndex : ~newIndex;

                base.InsertItem(insertIndex, item);
                {
                    OnListChanged(ListChangedType.ItemAdded, item, insertIndex);
                    OnCollectionChanged(NotifyCollectionChangedAction.Add, item, insertIndex);
                }
            }
            else
            {
                base.SetItem(index, item);
                {
                    // ListChanged reports the original item here, while CollectionChanged gets
                    // both the new item and the original.
                    OnListChanged(ListChangedType.ItemChanged, originalItem, index);
                    OnCollectionChanged(NotifyCollectionChangedAction.Replace, item, originalItem, index);
                }
            }
        }
        #endregion

        #region Range members
        /// <summary>
        /// Bulk append: items are added without per-item events, the whole list is re-sorted once
        /// if it is sorted, and a single Reset is raised.
        /// </summary>
        public void AddRange(IEnumerable<T> collection)
        {
            EndNew(_addNewPos);

            AddItems(collection);

            if (IsSorted)
            {
                ApplySortInternal();
            }
            RaisePropertyChanged(CountAddNew, new PropertyValue<int>(Count));
            OnListChanged();
            OnCollectionChanged();
        }
        /// <summary>
        /// Unhooks and removes every current item, then loads the new ones, so listeners see one
        /// Reset rather than a clear followed by many additions.
        /// </summary>
        public void ReplaceAll(IEnumerable<T> collection)
        {
            EndNew(_addNewPos);

            // ---
            UnhookAndClearItems();
            AddItems(collection);
            // ---

            if (IsSorted)
            {
                ApplySortInternal();
            }
            RaisePropertyChanged(CountPropexpr, new PropertyValue<int>(Count));
            OnListChanged();
            OnCollectionChanged();
        }
        #endregion

        #region ICancelAddNew members
        /// <summary>
        /// Only the index recorded by AddNew can be cancelled; any other index is ignored. The
        /// removal goes through RemoveItemAt, which allows the pending item even when AllowRemove
        /// is off.
        /// </summary>
        public void CancelNew(int itemIndex)
        {
            if (_addNewPos >= 0 && _addNewPos == itemIndex)
            {
                RemoveItemAt(_addNewPos);
                _addNewPos = -1;
            }
        }

        /// <summary>
        /// Commits by forgetting the pending index; a mismatched index leaves the item pending.
        /// </summary>
        public void EndNew(int itemIndex)
        {
            if (_addNewPos >= 0 && _addNewPos == itemIndex)
            {
                // nothing really here :) just set it to -1
                _addNewPos = -1;
            }
        }
        #endregion

        #region AddNew stuff
        public T AddNew2()
        {
            // Goes through the explicit IBindingList.AddNew so that _addNewPos is recorded.
            T item = (T)((IBindingList)this).AddNew();
            return item;
        }

        object IBindingList.AddNew()
        {
            object newItem = AddNewItem();
            // IndexOf is used rather than Count - 1 because, when sorted, the item may have been
            // inserted elsewhere. Add runs InsertItem, which calls EndNew first, so any earlier
            // pending item is committed before this one is recorded.
            _addNewPos = newItem != null ? IndexOf((T)newItem) : -1;
            return newItem;
        }
        private bool IsDelegateRegisteredForAddingNew()
        {
            // With no handlers, the null-conditional yields null, and null > 0 evaluates to false.
            return _addingNew?.GetInvocationList().Length > 0;
        }
        protected object AddNewItem()
        {
            // Allow this object's AddingNew event to create the new object if it wants to.
            object newItem = OnAddingNew();

            if (null == newItem)
            {
                // Requires a public parameterless constructor on T; otherwise CreateInstance
                // throws.
                newItem = Activator.CreateInstance(typeof(T));
            }

            // For this to work, the new item object must be added to the collection
            Add((T)newItem);

            return newItem;
        }
        #endregion
        #region IBindingList properties
        /// <summary>
        /// Gets / Sets AllowNew.\n
        /// Once set, or if new items can be created, returns the stored value.\n
        /// Otherwise returns whether the AddingNew event has handlers.
        /// </summary>
        public bool AllowNew
        {
            // Example: T cannot be created and AllowNew was never set, so _allowNew is false, and
            // the result is true only while some AddingNew handler is registered.
            get
            {
                if (_userSetAllowNew || _allowNew)
                {
                    return _allowNew;
                }
                return IsDelegateRegisteredForAddingNew();
            }
            set
            {
                // Compares against the effective value, which may come from the handler fallback
                // rather than the stored field.
                bool originalValue = AllowNew;
                _userSetAllowNew = true;
                _allowNew = value;

                if (originalValue != value)
                {
                    OnListChanged();
                    OnCollectionChanged();
                }
            }
        }
        bool IBindingList.AllowNew => AllowNew;

        /// <summary>
        /// Gets / Sets AllowEdit
        /// </summary>
        public bool AllowEdit
        {
            get { return _allowEdit; }

            set
            {
                if (_allowEdit != value)
                {
                    _allowEdit = value;
                    OnListChanged();
                }
            }
        }
        bool IBindingList.AllowEdit => AllowEdit;

        /// <summary>
        /// Gets / Sets AllowRemove
        /// </summary>
        public bool AllowRemove
        {
            get { return _allowRemove; }

            set
            {
                if (_allowRemove != value)
                {
                    _allowRemove = value;
                    OnListChanged();
                }
            }
        }
        bool IBindingList.AllowRemove => AllowRemove;

        bool IBindingList.SupportsChangeNotification => SupportsChangeNotification;

        /// <summary>
        /// returns true
        /// </summary>
        public bool SupportsChangeNotification => true;

        bool IBindingList.SupportsSearching => SupportsSearching;

        /// <summary>
        /// returns true
        /// </summary>
        public bool SupportsSearching => true;

        bool IBindingList.SupportsSorting => SupportsSorting;

        /// <summary>
        /// returns true
        /// </summary>
        public bool SupportsSorting => true;

        bool IBindingList.IsSorted => IsSorted;

        /// <summary>
        /// Derived from SortMethodType; the notifier is told that IsSorted depends on it (see
        /// InitializePropertyDependencyTree).
        /// </summary>
        public bool IsSorted => SortMethodType != SortMethodType.None;

        PropertyDescriptor IBindingList.SortProperty => SortProperty;

        private PropertyDescriptor _sortProperty;
        public PropertyDescriptor SortProperty
        {
            get { return _sortProperty; }
            // The setter goes through SetProperty with a name delegate and a tag holding the value
            // from before the assignment.
            private set { this.SetProperty(ref _sortProperty, value, SortPropertyGetExpr, new SortPropertyTag<PropertyDescriptor>(SortProperty)); }
        }

        ListSortDirection IBindingList.SortDirection => SortDirection;

        private ListSortDirection _sortDirection;
        public ListSortDirection SortDirection
        {
            get { return _sortDirection; }
            private set { this.SetProperty(ref _sortDirection, value, SortDirectionGetExpr, new SortDirectionTag<ListSortDirection>(SortDirection)); }
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            ApplySort(property, direction);
        }

        public void ApplySort(string propertyName, ListSortDirection direction)
        {
            // Case-sensitive lookup; an unknown name yields null, and the property.Name access in
            // the next overload then throws.
            var property = TypeDescriptor.GetProperties(typeof(T)).Find(propertyName, false);
            ApplySort(property, direction);
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            // Direction and getter are stored before the mode switch, so the comparison already
            // has its getter when ApplySortInternal runs.
            SortProperty = property;
            SortDirection = direction;        
            _linq_sortPropertyGetValue = ReflectionExtensions.CreatePropertyGetter<T, object>(property.Name);

            this.SortMethodType = SortMethodType.PropertyDescriptor;

            ApplySortInternal();
            OnListChanged();
        }

        void IBindingList.RemoveSort()
        {
            RemoveSort();
        }

        public void RemoveSort()
        {
            // Only clears the sort state; items keep their current order and no ListChanged is
            // raised here.
            SortDirection = ListSortDirection.Ascending;
            SortProperty = null;
            _linq_sortPropertyGetValue = null;
            _customComparison = null;

            this.SortMethodType = SortMethodType.None;
        }
        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            return FindByProperty(property, key);
        }

        public int FindByProperty(PropertyDescriptor property, object key)
        {
            // Binary search is valid only when the search property is the same descriptor the list
            // is sorted by. The comparison is negated for descending order to match the sort.
            if (SortMethodType == SortMethodType.PropertyDescriptor)
            {
                //is the searching on the sorted property
                if (SortProperty == property)
                {
                    return BinarySearchHelper.BinarySearch<T>(this, element => SortDirection == ListSortDirection.Descending
                        ? -CompareValues(element, key, _linq_sortPropertyGetValue)
                        : CompareValues(element, key, _linq_sortPropertyGetValue));
                }
            }
            // Otherwise a fresh getter is built and the items are scanned in order with
            // object.Equals, returning the first match or -1.
            var _linq_searchPropertyGetValue = ReflectionExtensions.CreatePropertyGetter<T, object>(property.Name);

            for (int index = 0; index < Count; index++) if (Equals(_linq_searchPropertyGetValue(this[index]), key)) return index;

            return -1;
        }
        #endregion

        #region IBindingList methods
        /// <summary>
        /// No index support: this call and RemoveIndex do nothing.
        /// </summary>
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }
        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        public SortMethodType SortMethodType
        {
            get { return _sortMethodType; }
            private set { this.SetProperty(ref _sortMethodType, value, SortMethodTypeGetExpr, new SortMethodTypeTag<SortMethodType>(this.SortMethodType)); }
        }
        private SortMethodType _sortMethodType;


        public void ApplySort(Comparison<T> comparison)
        {
            // A custom comparison replaces property-based sorting; SortProperty and SortDirection
            // keep their values but are not used by Comparison in this mode.
            this.SortMethodType = SortMethodType.Comparison;
            _customComparison = comparison;

            ApplySortInternal();
            this.OnListChanged();
        }

        public int FindItemIndex(T key)
        {
            // With a custom comparison, a binary search is used, and a miss returns a negative
            // complement rather than -1; otherwise a linear IndexOf is used.
            if (this.SortMethodType == SortMethodType.Comparison)
            {
                return FindInsertIndex(key);
            }
            else
            {
                return this.IndexOf(key);
            }
        }

        private void ApplySortInternal()
        {
            // Sorts the backing list in place with the mode-dependent comparison below.
            base.Sort(Comparison);
        }
        private int FindInsertIndex(T item)
        {
            // Wraps the current comparison so the search order matches the sort order; the result
            // is meaningful only if the list is already in that order.
            Comparer<T> comparer = Comparer<T>.Create(Comparison);
            return this.BinarySearch(item, comparer);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        int Comparison(T elementInArray, T localElement)
        {
            // Dispatches on the sort mode. Every caller runs only while IsSorted, or in Comparison
            // mode, so the throwing None branch is not reached from this class.
            if (SortMethodType == SortMethodType.PropertyDescriptor)
            {
                int comparisonResult = Compare_SelectNestForm10002_SelectNested(elementInArray, localElement, _linq_sortPropertyGetValue);
                return comparisonResult;

            }
            else if (SortMethodType == SortMethodType.Comparison)
            {
                return _customComparison(elementInArray, localElement);
            }
            else
            {
                throw new Exception($"Objectsort property is null. Either set the SortProperty or use other versions of {nameof(OnListChanged)} or SortMethodType");
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        int Compare_SelectNestForm10002_SelectNested(T element, T localElement, Func<T, object> selector)
        {
            int comparisonResult = CompareValues(element, localElement, selector);

            // Direction is applied by negation: keys 2 and 5 give a negative result ascending and
            // a positive one descending.
            if (SortDirection == ListSortDirection.Descending) comparisonResult = -comparisonResult;
            return comparisonResult;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int CompareValues(T element, T localElement, Func<T, object> keySelector)
        {
            // Extracts the second item's key (null for a null item) and delegates to the
            // key-versus-value overload, which FindByProperty also calls directly with a search
            // key.
            var compareValue = CompareValues(element, localElement == null ? null : keySelector(localElement), keySelector);
            return compareValue;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int CompareValues(T element, object compareValue, Func<T, object> keySelector)
        {
            // Null items and null keys sort before any non-null key: (null, 5) gives -1, (5, null)
            // gives 1, and (null, null) gives 0.
            var referncing = element == null ? null : keySelector(element);

            if (referncing == null)
            {
                if (compareValue != null) return -1; //First item is lesser
                return 0; //Elements are equal
            }
            if (compareValue == null) return 1; //Second argument is lesser

            // Non-null keys must implement IComparable and accept the other key's type; otherwise
            // the cast or CompareTo throws.
            var referncedCompare = ((IComparable)referncing).CompareTo(compareValue);
            return referncedCompare;
        }
        #endregion

        #region Event registration.
        /// <summary>
        /// Look for INotifyPropertyChanged implementation and hook handler if it's implemeneted.
        /// </summary>
        /// <param name="item">the object</param>
        private void HookPropertyChangedEvent(T item)
        {
            // Checked per item, so null items and items without the interface are skipped.
            if (item is INotifyPropertyChanged inpc)
            {
                inpc.PropertyChanged += Child_PropertyChanged;
            }
        }
        private void UnhookPropertyChangedEvent(T item)
        {
            if (item is INotifyPropertyChanged inpc)
            {
                inpc.PropertyChanged -= Child_PropertyChanged;
            }
        }
        private void Child_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // While events are suppressed, the change is ignored entirely, including any
            // re-sorting.
            if (RaiseListChangedEvents)
            {
                // if "IRaiseItemChangedEvents" is supported:
                // if we know which property was changed, notify only about this change, otherwise -
                // notify, that the whole list has been changed - reordered ("-1")!
                if (null == sender || null == e)
                {
                    if (IsSorted)
                    {
                        ApplySortInternal();
                    }

                    OnListChanged();
                    OnCollectionChanged();
                    return;
                }

                //very strange. the sender should be of type T!
                T item;
                try
                {
                    // A sender that is not a T is handled the same way as a missing sender.
                    item = (T)sender;
                }
                catch (InvalidCastException)
                {
                    if (IsSorted)
                    {
                        ApplySortInternal();
                    }

                    OnListChanged();
                    OnCollectionChanged();
                    return;
                }

                // A sender that is not found in the list produces no event.
                int index = IndexOfWithBufferDecorator(item);
                if (index < 0)
                {
                    return;
                }

                // notify that the specified property of the this[index] object has been changed!
                if (!string.IsNullOrEmpty(e.PropertyName))
                {
                    //get the Propertydescriptors once
                    if (null== properties)
                    {
                        properties = TypeDescriptor.GetProperties(typeof(T));
                    }

                    // Case-insensitive lookup; an unknown name puts a null descriptor in the
                    // event.
                    PropertyDescriptor propDesc = properties.Find(e.PropertyName, true);
                    OnListChanged(ListChangedType.ItemChanged, item, index, propDesc);
                }
                else
                {
                    OnListChanged(ListChangedType.ItemChanged, item, index);
                }

                // if the "new" index of the object is changed - raise  one more ListChanged event!
                index = IndexOfWithBufferDecorator(item);

                // the item is no longer in the list
                if (index < 0)
                {
                    return;
                }

                // Example: ascending [1, 3, 5] with the middle item becoming 6. The check 1 <= 6
                // holds but 6 <= 5 fails, so the item is removed, leaving [1, 5]. The search gives
                // ~2, so it is inserted at index 2 and reported as a move from index 1 to index 2.
                if (IsSorted && !FitsInItsOwnPlace(item, index))
                {
                    base.RemoveItemAt(index);
                    int newIndex = FindInsertIndex(item);
                    int insertIndex = newIndex >= 0 ? newIndex : ~newIndex;

                    base.InsertItem(insertIndex, item);
                    OnListChanged(ListChangedType.ItemMoved, item, insertIndex, index);
                    OnCollectionChanged(NotifyCollectionChangedAction.Move, item, insertIndex, index);
                }
            }
        }
        #endregion

        #region IsSorted
        #region Helper Methods
        private int IndexOfWithBufferDecorator(T item)
        {
            // Repeated changes on the same item skip the linear IndexOf. The cached index is
            // checked for bounds and equality, and on a miss it is refreshed, possibly to -1.
            int index = _lastChangeIndex;
            if (index < 0 ||
                index >= Count ||
                !Equals(this[index], item))
            {
                index = IndexOf(item);
                _lastChangeIndex = index;
            }

            return index;
        }
        /// <summary>
        /// After a property of the item has changed, checks whether
        /// the item still fits its place in the sorted list.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool FitsInItsOwnPlace(T item, int index)
        {
            // Neighbours are checked with Comparison, so equal keys count as in place; an item at
            // either end is checked only against its single neighbour.
            if (Count <= 1) return true;

            // last item in the list, check only left side truth
            if (index == Count - 1)
                return Comparison(this[index - 1], item) <= 0;

            if (index == 0)
            {
                var compReturn = Comparison(item, this[index + 1]);
                return compReturn <= 0; // first item in the list, check only right side truth
            }

            // in the middle of the list, check both sides truth 
            bool leftSideTruth = Comparison(this[index - 1], item) <= 0;
            bool rightSidetruth = Comparison(item, this[index + 1]) <= 0;
            return leftSideTruth && rightSidetruth;
        }
        #endregion
        #endregion


        #region ItemChanged / IRaiseItemChangedEvents Members
        bool IRaiseItemChangedEvents.RaisesItemChangedEvents
        {
            get { return _raisesItemChangedEvents; }
        }

        public bool RaiseListChangedEvents
        {
            get { return _raiseListChangedEvents; }
            set
            {
                // Only stores the flag; turning events back on raises nothing to bring listeners
                // up to date.
                if (_raiseListChangedEvents != value)
                {
                    _raiseListChangedEvents = value;
                }
            }
        }

        /// <summary>
        /// When set, this is passed as the sender of ListChanged, ChangeHandler and
        /// CollectionChanged instead of the list itself.
        /// </summary>
        public object EventSenderOverride { get; set; }
        #endregion
    }
}
