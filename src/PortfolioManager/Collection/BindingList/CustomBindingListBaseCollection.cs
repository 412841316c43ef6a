/*
 * A list over a ResultList that implements the generic and non-generic list interfaces, plus a
 * side index from each item to its positions so that IndexOf, Contains and Remove can look items
 * up instead of scanning. The index is kept current cheaply for appends, removal of the last item
 * and replacements. Changes that shift positions, such as middle inserts or removals and sorts,
 * only mark it stale, and the next IndexOf rebuilds it. Derived classes override the protected
 * Insert, Remove, Set and Clear hooks. The non-generic IList members check types, cast and forward
 * to the generic ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.Collection.BindingList
{
    public class CustomBindingListBaseCollection<T> : IList<T>, IList, IReadOnlyList<T>
    {
        private readonly ResultList<T> _list;
        /// <summary>
        /// True when _index no longer matches the positions in _list. It is set by sorts and by
        /// inserts or removals away from the end, and cleared by IndexOf after a rebuild or by
        /// ClearItems.
        /// </summary>
        private bool _requiresReIndexing;
        /// <summary>
        /// Maps each item to the positions it occupies; a repeated item gets one entry per
        /// position.
        /// </summary>
        private readonly PropertyDependencyTree<T, int> _index;
        private object _syncRoot;

        public CustomBindingListBaseCollection()
        {
            _list = new ResultList<T>();
            _requiresReIndexing = false;
            _index = new PropertyDependencyTree<T, int>();
        }

        public CustomBindingListBaseCollection(IEnumerable<T> collection)
        {
            ArgumentGuard.NotNull(collection, nameof(collection));

            _list = new ResultList<T>(collection);
            _requiresReIndexing = false;
            _index = new PropertyDependencyTree<T, int>(_list.Count);

            // Building the index now lets the first IndexOf use it without a rebuild.
            _ReIndex();
        }

        #region Public Methods

        public int Count => _list.Count;

        protected IReadOnlyList<T> GetBackingList() => _list;

        public T this[int index]
        {
            get => _list[index];
            set
            {
                _CheckReadOnly();
                ArgumentGuard.OutOfRangeIf(index < 0 || index > _list.Count, "index", ResourceStrings.Lookup(-467443121));
                SetItem(index, value);
            }
        }

        public void Add(T item)
        {
            _CheckReadOnly();
            var index = _list.Count;
            InsertItem(index, item);
        }

        public void Clear() => ClearItems();

        public int BinarySearch(T item, Comparer<T> comparer) => _list.BinarySearch(item, comparer);

        public void Sort(Comparison<T> comparison)
        {
            _CheckReadOnly();
            _list.Sort(comparison);
            // Sorting moves every item, so the index is only marked stale here and rebuilt on the
            // next IndexOf.
            _requiresReIndexing = true;
        }

        /// <summary>
        /// Rebuilds from scratch in list order, one entry per position, at the cost of a pass over
        /// the whole list.
        /// </summary>
        private void _ReIndex()
        {
            _index.Clear();
            for (var i = 0; i < _list.Count; i++)
            {
                _index.Add(_list[i], i);
            }
        }

        public void CopyTo(T[] array, int index)
        {
            _list.CopyTo(array, index);
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        public int IndexOf(T item)
        {
            // The stale index is rebuilt here, on lookup, so a run of middle inserts pays for one
            // rebuild rather than one per insert.
            if (_requiresReIndexing)
            {
                _ReIndex();
                _requiresReIndexing = false;
            }

            IReadOnlyCollection<int> indexes;
            if (_index.TryGetValue(item, out indexes))
            {
                // For an item stored more than once, the first position the index returns is used.
                return indexes.First();
            }
            else
            {
                return -1;
            }
        }

        public void Insert(int index, T item)
        {
            _CheckReadOnly();
            ArgumentGuard.OutOfRangeIf(index < 0 || index > _list.Count, "index", ResourceStrings.Lookup(-467443121));
            InsertItem(index, item);
        }

        public bool Remove(T item)
        {
            _CheckReadOnly();
            int index;
            // When the index is stale, a linear scan of the list finds the item without forcing a
            // full rebuild; the flag then stays set through RemoveItemAt.
            if (!_requiresReIndexing)
            {
                index = IndexOf(item);
            }
            else
            {
                index = _list.IndexOf(item);
            }

            if (index < 0)
                return false;

            RemoveItemAt(index);

            return true;
        }

        public void RemoveAt(int index)
        {
            _CheckReadOnly();
            ArgumentGuard.OutOfRangeIf(index < 0 || index > _list.Count, "index", ResourceStrings.Lookup(-467443121));
            RemoveItemAt(index);
        }

        #endregion
        #region Methods To Override

        /// <summary>
        /// An empty list matches an empty index, so the stale flag can be cleared as well.
        /// </summary>
        protected virtual void ClearItems()
        {
            _list.Clear();
            _requiresReIndexing = false;
            _index.Clear();
        }

        /// <summary>
        /// The check runs before _list.Insert, so index == Count means an append, and the new
        /// position is simply added. Inserting elsewhere shifts later items, so the index is marked
        /// stale instead; e.g. inserting x at 1 into [a,b,c] moves b and c to positions 2 and 3.
        /// </summary>
        protected virtual void InsertItem(int index, T item)
        {
            if (!_requiresReIndexing)
            {
                if (index == _list.Count)
                {
                    _index.Add(item, index);
                }
                else
                {
                    _requiresReIndexing = true;
                }
            }

            _list.Insert(index, item);
        }

        /// <summary>
        /// Only removing the last item leaves every other position unchanged, so only then is the
        /// index updated in place; any other removal marks it stale.
        /// </summary>
        protected virtual void RemoveItemAt(int index)
        {
            if (!_requiresReIndexing)
            {
                if (index == _list.Count - 1)
                {
                    var item = _list[index];
                    // Only the entry at this position is dropped; earlier positions of the item stay.
                    _index.Remove(item, index);
                }
                else
                {
                    _requiresReIndexing = true;
                }
            }

            _list.RemoveAt(index);
        }

        /// <summary>
        /// Replacing an item keeps positions fixed, so the old item's entry for this index is
        /// swapped for the new one. This read goes through the indexer before _list changes. If the
        /// index is already stale, only the list changes and the next rebuild picks the new item
        /// up.
        /// </summary>
        protected virtual void SetItem(int index, T item)
        {
            if (!_requiresReIndexing)
            {
                var oldItem = this[index];
                _index.Remove(oldItem, index);
                _index.Add(item, index);
            }

            _list[index] = item;
        }

        #endregion
        #region IList Callbacks

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)_list).GetEnumerator();
        }

        bool ICollection<T>.IsReadOnly => ((ICollection<T>)_list).IsReadOnly;

        bool ICollection.IsSynchronized => false;

        /// <summary>
        /// Uses the backing list's SyncRoot when it has one. Otherwise a new object is created, and
        /// CompareExchange makes concurrent first callers end up with the same object.
        /// </summary>
        object ICollection.SyncRoot
        {
            get
            {
                if (_syncRoot == null)
                {
                    var c = _list as ICollection;
                    if (c != null)
                    {
                        _syncRoot = c.SyncRoot;
                    }
                    else
                    {
                        System.Threading.Interlocked.CompareExchange<Object>(
                            ref _syncRoot, new Object(), null);
                    }
                }
                return _syncRoot;
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ArgumentGuard.NotNull(array, "array");
            ArgumentGuard.SingleDimensional(array, "array");
            ArgumentGuard.InvalidIf(array.GetLowerBound(0) != 0, "array", "Your array's lower bound must be 0.");
            ArgumentGuard.OutOfRangeIf(index < 0, "index", "Index cannot be negative.");
            ArgumentGuard.InvalidIf(array.Length - index < Count, "array", "The number of elements in the current list is greater than the available space from index to the end of the destination array.");
            // A T[] is copied directly; any other array goes through the object[] path below.
            if (array is T[])
            {
                _list.CopyTo((T[])array, index);
            }
            else
            {
                Type targetType = array.GetType().GetElementType();
                Type sourceType = typeof(T);
                // Assignability in either direction passes, so base-typed or derived-typed arrays
                // are accepted here and each element is checked as it is stored.
                if (!(targetType.IsAssignableFrom(sourceType) || sourceType.IsAssignableFrom(targetType)))
                {
                    throw new ArgumentException("Both types must be assignable to one another.", "array");
                }
                // Arrays of value types are not object[], so they are rejected here.
                object[] objects = array as object[];
                if (objects == null)
                {
                    throw new ArgumentException("Your array's type is invalid for the requested action.");
                }
                int count = _list.Count;
                try
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Storing into a covariant array whose real element type does not fit
                        // throws ArrayTypeMismatchException, which is reported as an
                        // ArgumentException.
                        objects[index++] = _list[i];
                    }
                }
                catch (ArrayTypeMismatchException)
                {
                    throw new ArgumentException("Array type was invalid.", "array");
                }
            }
        }

        object IList.this[int index]
        {
            get => _list[index];
            set
            {
                _CheckReadOnly();
                ArgumentGuard.HasType<T>(value, "value");
                try
                {
                    this[index] = (T)value;
                }
                catch (InvalidCastException)
                {
                    throw new ArgumentException("Array type was invalid.", "value");
                }
            }
        }

        bool IList.IsReadOnly => ((IList)_list).IsReadOnly;

        bool IList.IsFixedSize => ((IList)_list).IsFixedSize;

        int IList.Add(object item)
        {
            _CheckReadOnly();
            ArgumentGuard.HasType<T>(item, "item");
            try
            {
                Add((T)item);
            }
            catch (InvalidCastException)
            {
                throw new ArgumentException("Array type was invalid.", "item");
            }
            // The item was appended, so its position is the last one.
            return Count - 1;
        }

        bool IList.Contains(object item)
        {
            if (IsCompatibleObject(item))
            {
                return Contains((T)item);
            }
            else
            {
                return false;
            }
        }

        int IList.IndexOf(object item)
        {
            if (IsCompatibleObject(item))
            {
                return IndexOf((T)item);
            }
            else
            {
                return -1;
            }
        }

        void IList.Insert(int index, object item)
        {
            _CheckReadOnly();
            ArgumentGuard.HasType<T>(item, "item");
            try
            {
                Insert(index, (T)item);
            }
            catch (InvalidCastException)
            {
                throw new ArgumentException("Array type was invalid.", "item");
            }
        }

        void IList.Remove(object item)
        {
            _CheckReadOnly();
            if (IsCompatibleObject(item))
            {
                Remove((T)item);
            }
        }

        /// <summary>
        /// Accepts a T, or null when T admits null (a reference or nullable type), so a value-typed
        /// list reports null as absent instead of failing the cast.
        /// </summary>
        private static bool IsCompatibleObject(object item)
        {
            return ((item is T) || ((item == null) && (default(T) == null)));
        }

        #endregion
        #region Utilities

        /// <summary>
        /// Read-only status is taken from the backing list's ICollection&lt;T&gt;.IsReadOnly.
        /// </summary>
        private void _CheckReadOnly()
        {
            if (((ICollection<T>)_list).IsReadOnly)
            {
                throw new NotSupportedException("Cannot modify this collection when it is read-only.");
            }
        }

        #endregion
    }
}
