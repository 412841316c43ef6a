// Stands in for DevExpress.Xpo.PersistentBase and IXPSimpleObject: the base of every persistent class. It keeps
// the object's session, tracks changed members for the session, and hands out association collections.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>An object that belongs to a session.</summary>
    public interface IXPSimpleObject
    {
        Session Session { get; }

        XPClassInfo ClassInfo { get; }
    }

    public enum ObjectChangeReason
    {
        PropertyChanged,
        Reset,
        BeginEdit,
        EndEdit,
        CancelEdit,
        Delete,
        Undelete
    }

    public class ObjectChangeEventArgs : EventArgs
    {
        public ObjectChangeEventArgs(Session session, object obj, ObjectChangeReason reason)
            : this(session, obj, reason, null, null, null)
        {
        }

        public ObjectChangeEventArgs(Session session, object obj, ObjectChangeReason reason, string propertyName, object oldValue, object newValue)
        {
            Session = session;
            Object = obj;
            Reason = reason;
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public Session Session { get; }

        public object Object { get; }

        public ObjectChangeReason Reason { get; }

        public string PropertyName { get; }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    public delegate void ObjectChangeEventHandler(object sender, ObjectChangeEventArgs e);

    public abstract class PersistentBase : IXPSimpleObject, INotifyPropertyChanged
    {
        private readonly Dictionary<string, XPBaseCollection> collections = new Dictionary<string, XPBaseCollection>();
        private Dictionary<XPMemberInfo, object> oldValues;
        private PropertyChangedEventHandler propertyChanged;

        protected PersistentBase(Session session)
        {
            Session = session ?? XpoDefault.Session;
            ClassInfo = Session.GetClassInfo(GetType());
            if (Session.TakeLoadingConstruction())
            {
                IsLoadingValue = true;
                return;
            }
            Session.RegisterNewObject(this);
            AfterConstruction();
        }

        [Browsable(false), NonPersistent]
        public Session Session { get; }

        [Browsable(false), NonPersistent]
        public XPClassInfo ClassInfo { get; }

        [Browsable(false), NonPersistent]
        public bool IsLoading => IsLoadingValue;

        internal bool IsLoadingValue { get; set; }

        [Browsable(false), NonPersistent]
        public bool IsDeleted => IsDeletedValue;

        internal bool IsDeletedValue { get; set; }

        /// <summary>True once the object left its session (e.g. a new object dropped by a rollback).</summary>
        [Browsable(false), NonPersistent]
        public bool IsInvalidated => IsInvalidatedValue;

        internal bool IsInvalidatedValue { get; set; }

        /// <summary>Set to a non-null value when the object is deleted with deferred deletion.</summary>
        [Browsable(false), NonPersistent]
        public int? GCRecord => GCRecordValue;

        internal int? GCRecordValue { get; set; }

        internal int LockValue { get; set; }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => propertyChanged += value;
            remove => propertyChanged -= value;
        }

        public event ObjectChangeEventHandler Changed;

        public virtual void AfterConstruction()
        {
        }

        protected internal virtual void OnSaving()
        {
        }

        protected internal virtual void OnSaved()
        {
        }

        protected internal virtual void OnLoading()
        {
        }

        protected internal virtual void OnLoaded()
        {
        }

        protected internal virtual void OnDeleting()
        {
        }

        protected internal virtual void OnDeleted()
        {
        }

        /// <summary>Records the change of a stored member for the session, then raises the change notices.</summary>
        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            if (!IsLoading && (oldValue != null || newValue != null))
            {
                var member = ClassInfo.FindMember(propertyName);
                if (member != null && member.IsPersistent)
                {
                    RecordChange(member, oldValue);
                    Session.OnMemberChanged(this, member, oldValue, newValue);
                }
            }
            RaisePropertyChangedEvent(propertyName);
            TriggerObjectChanged(new ObjectChangeEventArgs(Session, this, ObjectChangeReason.PropertyChanged, propertyName, oldValue, newValue));
        }

        protected void RaisePropertyChangedEvent(string propertyName)
        {
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void TriggerObjectChanged(ObjectChangeEventArgs args)
        {
            Changed?.Invoke(this, args);
        }

        /// <summary>Sets the field and, when the value differs, raises OnChanged (which records the change).</summary>
        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(propertyValueHolder, newValue))
            {
                return false;
            }
            T oldValue = propertyValueHolder;
            propertyValueHolder = newValue;
            if (IsLoading)
            {
                return true;
            }
            OnChanged(propertyName, oldValue, newValue);
            return true;
        }

        protected bool SetPropertyValue<T>(string propertyName, T newValue)
        {
            var member = ClassInfo.GetMember(propertyName);
            if (Equals(member.GetValue(this), newValue))
            {
                return false;
            }
            member.SetValue(this, newValue);
            return true;
        }

        /// <summary>The association collection of the member, created once per object.</summary>
        protected XPCollection<T> GetCollection<T>([CallerMemberName] string propertyName = null) where T : class
        {
            lock (collections)
            {
                if (!collections.TryGetValue(propertyName, out var collection))
                {
                    // The association constructor registers the collection with its owner.
                    collection = new XPCollection<T>(Session, this, ClassInfo.GetMember(propertyName));
                    collections[propertyName] = collection;
                }
                return (XPCollection<T>)collection;
            }
        }

        protected IList<T> GetList<T>([CallerMemberName] string propertyName = null) where T : class
        {
            return GetCollection<T>(propertyName);
        }

        /// <summary>The association collection already created for the member, if any (it may be an observable one).</summary>
        internal XPBaseCollection FindAssociationCollection(XPMemberInfo member)
        {
            lock (collections)
            {
                if (collections.TryGetValue(member.Name, out var collection))
                {
                    return collection;
                }
            }
            return null;
        }

        internal void RegisterCollection(XPMemberInfo member, XPBaseCollection collection)
        {
            lock (collections)
            {
                if (!collections.ContainsKey(member.Name))
                {
                    collections.Add(member.Name, collection);
                }
            }
        }

        internal bool IsMemberModified(XPMemberInfo member) => oldValues != null && oldValues.ContainsKey(member);

        internal object GetMemberOldValue(XPMemberInfo member) =>
            oldValues != null && oldValues.TryGetValue(member, out var value) ? value : member.GetValue(this);

        internal bool HasChanges => oldValues != null && oldValues.Count > 0;

        internal IEnumerable<KeyValuePair<XPMemberInfo, object>> OldValues =>
            oldValues ?? (IEnumerable<KeyValuePair<XPMemberInfo, object>>)Array.Empty<KeyValuePair<XPMemberInfo, object>>();

        internal void RecordChange(XPMemberInfo member, object oldValue)
        {
            oldValues ??= new Dictionary<XPMemberInfo, object>();
            if (!oldValues.ContainsKey(member))
            {
                oldValues.Add(member, oldValue);
            }
        }

        internal void ClearChanges() => oldValues = null;

        /// <summary>Writes a member while loading, without change tracking or notices.</summary>
        internal void LoadMember(XPMemberInfo member, object value)
        {
            bool wasLoading = IsLoading;
            IsLoadingValue = true;
            try
            {
                member.SetValue(this, value);
            }
            finally
            {
                IsLoadingValue = wasLoading;
            }
        }

        internal void CallOnChanged(string propertyName, object oldValue, object newValue) => OnChanged(propertyName, oldValue, newValue);

        /// <summary>Builds member paths for criteria, e.g. "MarketObject.Oid".</summary>
        public class FieldsClass
        {
            private readonly string propertyName;

            public FieldsClass()
            {
            }

            public FieldsClass(string propertyName)
            {
                this.propertyName = propertyName;
            }

            protected string GetNestedName(string propertyName)
            {
                return string.IsNullOrEmpty(this.propertyName) ? propertyName : this.propertyName + "." + propertyName;
            }
        }
    }
}
