// Stands in for DevExpress.Xpo.XPBaseCollection and XPCollection<T> (with SortProperty, SortingCollection and the
// collection-changed types): a lazily loaded list of persistent objects, either the many side of an association
// (kept in step with the items' reference), all objects of a class matching a criteria, or a filtered copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public enum PersistentCriteriaEvaluationBehavior
    {
        BeforeTransaction,
        InTransaction
    }

    public enum SortingDirection
    {
        Ascending,
        Descending
    }

    public class SortProperty
    {
        public SortProperty()
        {
        }

        public SortProperty(string propertyName, SortingDirection direction)
        {
            PropertyName = propertyName;
            Direction = direction;
        }

        public string PropertyName { get; set; }

        public SortingDirection Direction { get; set; }

        /// <summary>Orders the objects by the member paths of the sort properties.</summary>
        internal static IEnumerable<object> Apply(IEnumerable<object> objects, IEnumerable<SortProperty> sorting, Session session)
        {
            var list = sorting?.Where(s => !string.IsNullOrEmpty(s.PropertyName)).ToList();
            if (list == null || list.Count == 0)
            {
                return objects;
            }
            IOrderedEnumerable<object> ordered = null;
            foreach (var sort in list)
            {
                Func<object, object> key = o => ReadPath(o, sort.PropertyName);
                var comparer = Comparer<object>.Create(CompareValues);
                ordered = ordered == null
                    ? (sort.Direction == SortingDirection.Ascending ? objects.OrderBy(key, comparer) : objects.OrderByDescending(key, comparer))
                    : (sort.Direction == SortingDirection.Ascending ? ordered.ThenBy(key, comparer) : ordered.ThenByDescending(key, comparer));
            }
            return ordered;
        }

        private static object ReadPath(object o, string path)
        {
            foreach (var part in path.Split('.'))
            {
                if (o == null)
                {
                    return null;
                }
                o = o.GetType().GetProperty(part)?.GetValue(o);
            }
            return o;
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }
            return a is IComparable c ? c.CompareTo(b) : string.CompareOrdinal(a.ToString(), b.ToString());
        }
    }

    public class SortingCollection : Collection<SortProperty>
    {
        public SortingCollection()
        {
        }

        public SortingCollection(params SortProperty[] sortProperties)
        {
            foreach (var sort in sortProperties ?? new SortProperty[0])
            {
                Add(sort);
            }
        }
    }

    public enum XPCollectionChangedType
    {
        BeforeAdd,
        AfterAdd,
        BeforeRemove,
        AfterRemove
    }

    public class XPCollectionChangedEventArgs : EventArgs
    {
        public XPCollectionChangedEventArgs(XPCollectionChangedType collectionChangedType, object changedObject, int newIndex)
        {
            CollectionChangedType = collectionChangedType;
            ChangedObject = changedObject;
            NewIndex = newIndex;
        }

        public XPCollectionChangedType CollectionChangedType { get; }

        public object ChangedObject { get; }

        public int NewIndex { get; }
    }

    public delegate void XPCollectionChangedEventHandler(object sender, XPCollectionChangedEventArgs e);

    /// <summary>The untyped part of a persistent object collection.</summary>
    public abstract class XPBaseCollection : IList
    {
        private readonly List<object> items = new List<object>();
        private readonly PersistentBase owner;
        private readonly XPMemberInfo ownerMember;
        private readonly IEnumerable source;
        private Session session;
        private bool isLoaded;

        protected XPBaseCollection(Session session, XPClassInfo objectClassInfo, CriteriaOperator criteria,
                                   PersistentCriteriaEvaluationBehavior behavior, IEnumerable<SortProperty> sorting)
        {
            this.session = session;
            ObjectClassInfo = objectClassInfo;
            Criteria = criteria;
            Behavior = behavior;
            Sorting = new SortingCollection((sorting ?? new SortProperty[0]).ToArray());
        }

        /// <summary>The many side of an association: the owner's list member.</summary>
        protected XPBaseCollection(Session session, XPClassInfo objectClassInfo, object owner, XPMemberInfo ownerMember)
            : this(session, objectClassInfo, null, PersistentCriteriaEvaluationBehavior.InTransaction, null)
        {
            this.owner = (PersistentBase)owner;
            this.ownerMember = ownerMember;
            this.owner?.RegisterCollection(ownerMember, this);
        }

        /// <summary>A filtered copy of other objects.</summary>
        protected XPBaseCollection(Session session, XPClassInfo objectClassInfo, IEnumerable source, CriteriaOperator criteria)
            : this(session, objectClassInfo, criteria, PersistentCriteriaEvaluationBehavior.InTransaction, null)
        {
            this.source = source;
        }

        public Session Session => session ??= XpoDefault.Session;

        public XPClassInfo ObjectClassInfo { get; }

        public CriteriaOperator Criteria { get; set; }

        public SortingCollection Sorting { get; }

        public PersistentCriteriaEvaluationBehavior Behavior { get; }

        public bool IsLoaded => isLoaded;

        public bool LoadingEnabled { get; set; } = true;

        public int Count
        {
            get
            {
                EnsureLoaded();
                return items.Count;
            }
        }

        public bool IsReadOnly => false;

        public bool IsFixedSize => false;

        public bool IsSynchronized => false;

        public object SyncRoot => items;

        public event XPCollectionChangedEventHandler CollectionChanged;

        public event ListChangedEventHandler ListChanged;

        /// <summary>Loads the contents now, if not loaded yet.</summary>
        public void Load() => EnsureLoaded();

        /// <summary>Drops the contents; they are read again on next access.</summary>
        public void Reload()
        {
            isLoaded = false;
            items.Clear();
            InvokeListChanged(ListChangedType.Reset, -1);
        }

        /// <summary>Adds the object; in an association this sets the object's reference to the owner.</summary>
        public int BaseAdd(object newObject)
        {
            EnsureLoaded();
            if (ownerMember != null && ownerMember.IsManyToMany)
            {
                if (!items.Contains(newObject))
                {
                    Session.ChangeLink(owner, ownerMember, (PersistentBase)newObject, true);
                }
                return items.IndexOf(newObject);
            }
            if (ownerMember != null)
            {
                var reference = ownerMember.GetAssociatedMember();
                if (!ReferenceEquals(reference.GetValue(newObject), owner))
                {
                    // The session moves the object between the owners' lists.
                    reference.SetValue(newObject, owner);
                }
                AddFromAssociation((PersistentBase)newObject);
                return items.IndexOf(newObject);
            }
            if (items.Contains(newObject))
            {
                return items.IndexOf(newObject);
            }
            return AddCore(newObject);
        }

        /// <summary>Removes the object; in an association this clears the object's reference.</summary>
        public bool BaseRemove(object theObject)
        {
            EnsureLoaded();
            if (!items.Contains(theObject))
            {
                return false;
            }
            if (ownerMember != null && ownerMember.IsManyToMany)
            {
                Session.ChangeLink(owner, ownerMember, (PersistentBase)theObject, false);
                return true;
            }
            if (ownerMember != null)
            {
                var reference = ownerMember.GetAssociatedMember();
                if (ReferenceEquals(reference.GetValue(theObject), owner))
                {
                    reference.SetValue(theObject, null);
                }
                RemoveFromAssociation((PersistentBase)theObject);
                return true;
            }
            RemoveCore(theObject);
            return true;
        }

        public int BaseIndexOf(object theObject)
        {
            EnsureLoaded();
            return items.IndexOf(theObject);
        }

        internal void AddFromAssociation(PersistentBase o)
        {
            if (isLoaded && !items.Contains(o))
            {
                AddCore(o);
            }
        }

        internal void RemoveFromAssociation(PersistentBase o)
        {
            if (isLoaded && items.Contains(o))
            {
                RemoveCore(o);
            }
        }

        private int AddCore(object o)
        {
            OnCollectionChanged(new XPCollectionChangedEventArgs(XPCollectionChangedType.BeforeAdd, o, items.Count));
            items.Add(o);
            int index = items.Count - 1;
            OnCollectionChanged(new XPCollectionChangedEventArgs(XPCollectionChangedType.AfterAdd, o, index));
            InvokeListChanged(ListChangedType.ItemAdded, index);
            return index;
        }

        private void RemoveCore(object o)
        {
            int index = items.IndexOf(o);
            OnCollectionChanged(new XPCollectionChangedEventArgs(XPCollectionChangedType.BeforeRemove, o, index));
            items.RemoveAt(index);
            OnCollectionChanged(new XPCollectionChangedEventArgs(XPCollectionChangedType.AfterRemove, o, index));
            InvokeListChanged(ListChangedType.ItemDeleted, index);
        }

        protected virtual void OnCollectionChanged(XPCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        protected virtual void InvokeListChanged(ListChangedType listChangedType, int index)
        {
            ListChanged?.Invoke(this, new ListChangedEventArgs(listChangedType, index));
        }

        protected object GetItem(int index)
        {
            EnsureLoaded();
            return items[index];
        }

        protected void EnsureLoaded()
        {
            if (isLoaded || !LoadingEnabled)
            {
                return;
            }
            isLoaded = true;
            items.Clear();
            items.AddRange(LoadItems());
        }

        private IEnumerable<object> LoadItems()
        {
            if (ownerMember != null && ownerMember.IsManyToMany)
            {
                return Session.GetLinkedObjects(owner, ownerMember);
            }
            if (ownerMember != null)
            {
                return Session.GetReferencingObjects(ObjectClassInfo, ownerMember.GetAssociatedMember(), owner);
            }
            IEnumerable<object> candidates = source != null
                ? source.Cast<object>().ToList()
                : Session.GetObjectsCore(ObjectClassInfo, Behavior == PersistentCriteriaEvaluationBehavior.InTransaction, false);
            var result = candidates.Where(o => ObjectClassInfo.ClassType.IsInstanceOfType(o)
                                               && CriteriaEvaluation.Fit(Session.GetClassInfo(o), Session, o, Criteria));
            return SortProperty.Apply(result, Sorting, Session).ToList();
        }

        public IEnumerator GetEnumerator()
        {
            EnsureLoaded();
            return items.ToList().GetEnumerator();
        }

        int IList.Add(object value) => BaseAdd(value);

        void IList.Clear()
        {
            foreach (var o in items.ToList())
            {
                BaseRemove(o);
            }
        }

        bool IList.Contains(object value) => BaseIndexOf(value) >= 0;

        int IList.IndexOf(object value) => BaseIndexOf(value);

        void IList.Insert(int index, object value) => BaseAdd(value);

        void IList.Remove(object value) => BaseRemove(value);

        void IList.RemoveAt(int index) => BaseRemove(GetItem(index));

        object IList.this[int index]
        {
            get => GetItem(index);
            set => throw new NotSupportedException();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            EnsureLoaded();
            ((ICollection)items).CopyTo(array, index);
        }
    }

    /// <summary>A typed collection of persistent objects.</summary>
    public class XPCollection<T> : XPBaseCollection, IList<T>
    {
        public XPCollection()
            : this((Session)null)
        {
        }

        public XPCollection(Session session)
            : this(session, (CriteriaOperator)null)
        {
        }

        public XPCollection(Session session, bool caseSensitive)
            : this(session, (CriteriaOperator)null)
        {
        }

        /// <summary>The many side of the owner's association list member.</summary>
        public XPCollection(Session session, object theOwner, XPMemberInfo refProperty)
            : base(session, ClassOf(session), theOwner, refProperty)
        {
        }

        public XPCollection(CriteriaOperator theCriteria, params SortProperty[] sortProperties)
            : this(null, theCriteria, sortProperties)
        {
        }

        public XPCollection(Session session, CriteriaOperator theCriteria, params SortProperty[] sortProperties)
            : base(session, ClassOf(session), theCriteria, PersistentCriteriaEvaluationBehavior.BeforeTransaction, sortProperties)
        {
        }

        public XPCollection(Session session, IEnumerable originalCollection)
            : this(session, originalCollection, null)
        {
        }

        public XPCollection(Session session, IEnumerable originalCollection, CriteriaOperator copyFilter)
            : base(session, ClassOf(session), originalCollection, copyFilter)
        {
        }

        public XPCollection(Session session, IEnumerable originalCollection, CriteriaOperator copyFilter, bool caseSensitive)
            : this(session, originalCollection, copyFilter)
        {
        }

        public XPCollection(Session session, XPBaseCollection originalCollection)
            : this(session, originalCollection, null)
        {
        }

        public XPCollection(Session session, XPBaseCollection originalCollection, CriteriaOperator copyFilter)
            : base(session, ClassOf(session), originalCollection, copyFilter)
        {
        }

        public XPCollection(Session session, XPBaseCollection originalCollection, CriteriaOperator copyFilter, bool caseSensitive)
            : this(session, originalCollection, copyFilter)
        {
        }

        public XPCollection(XPBaseCollection originalCollection)
            : this(originalCollection?.Session, originalCollection, null)
        {
        }

        public XPCollection(XPBaseCollection originalCollection, CriteriaOperator filter)
            : this(originalCollection?.Session, originalCollection, filter)
        {
        }

        public XPCollection(XPBaseCollection originalCollection, CriteriaOperator filter, bool caseSensitive)
            : this(originalCollection?.Session, originalCollection, filter)
        {
        }

        public XPCollection(PersistentCriteriaEvaluationBehavior criteriaEvaluationBehavior, Session session, CriteriaOperator condition)
            : base(session, ClassOf(session), condition, criteriaEvaluationBehavior, null)
        {
        }

        public XPCollection(PersistentCriteriaEvaluationBehavior criteriaEvaluationBehavior, Session session, CriteriaOperator condition, bool selectDeleted)
            : this(criteriaEvaluationBehavior, session, condition)
        {
        }

        private static XPClassInfo ClassOf(Session session) =>
            (session?.Dictionary ?? XpoDefault.Dictionary).GetClassInfo(typeof(T));

        public T this[int index]
        {
            get => (T)GetItem(index);
            set => throw new NotSupportedException();
        }

        public int Add(T newObject) => BaseAdd(newObject);

        void ICollection<T>.Add(T item) => BaseAdd(item);

        public bool Remove(T theObject) => BaseRemove(theObject);

        public bool Contains(T item) => BaseIndexOf(item) >= 0;

        public int IndexOf(T item) => BaseIndexOf(item);

        public void Insert(int index, T item) => BaseAdd(item);

        public void RemoveAt(int index) => BaseRemove(GetItem(index));

        public void AddRange(IEnumerable<T> objects)
        {
            foreach (var o in objects.ToList())
            {
                BaseAdd(o);
            }
        }

        public void Clear() => ((IList)this).Clear();

        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (var item in this)
            {
                array[arrayIndex++] = item;
            }
        }

        public new IEnumerator<T> GetEnumerator()
        {
            var items = base.GetEnumerator();
            while (items.MoveNext())
            {
                yield return (T)items.Current;
            }
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
    }
}
