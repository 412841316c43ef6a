// Stands in for DevExpress.Xpo.Session, UnitOfWork and NestedUnitOfWork: an identity map of loaded objects per
// session, change tracking, commit and rollback, deletion (aggregated and deferred), nested units of work and
// the session events the program subscribes to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo
{
    public class SessionManipulationEventArgs : EventArgs
    {
        public SessionManipulationEventArgs(Session session)
        {
            Session = session;
        }

        public Session Session { get; }
    }

    public delegate void SessionManipulationEventHandler(object sender, SessionManipulationEventArgs e);

    public class ObjectManipulationEventArgs : SessionManipulationEventArgs
    {
        public ObjectManipulationEventArgs(Session session, object theObject)
            : base(session)
        {
            Object = theObject;
        }

        public object Object { get; }
    }

    public delegate void ObjectManipulationEventHandler(object sender, ObjectManipulationEventArgs e);

    public class Session : IDisposable
    {
        private readonly Dictionary<(Type, object), PersistentBase> identity = new Dictionary<(Type, object), PersistentBase>();
        private readonly List<PersistentBase> newObjects = new List<PersistentBase>();
        private readonly HashSet<PersistentBase> newSet = new HashSet<PersistentBase>(ReferenceEqualityComparer.Instance);
        private readonly List<PersistentBase> modified = new List<PersistentBase>();
        private readonly HashSet<PersistentBase> modifiedSet = new HashSet<PersistentBase>(ReferenceEqualityComparer.Instance);
        private readonly List<PersistentBase> deleted = new List<PersistentBase>();
        private readonly List<LinkChange> linkChanges = new List<LinkChange>();
        private bool constructingLoaded;

        public Session()
            : this(XpoDefault.GetDataLayer())
        {
        }

        public Session(IDataLayer layer)
        {
            DataLayer = layer ?? throw new ArgumentNullException(nameof(layer));
            Dictionary = layer.Dictionary;
        }

        public Session(XPDictionary dictionary)
            : this(XpoDefault.GetDataLayer(dictionary))
        {
        }

        public IDataLayer DataLayer { get; }

        public XPDictionary Dictionary { get; }

        public bool CaseSensitive { get; set; } = XpoDefault.DefaultCaseSensitive;

        public bool TrackPropertiesModifications { get; set; }

        public bool IsConnected => true;

        public event SessionManipulationEventHandler BeforeCommitTransaction;

        public event SessionManipulationEventHandler AfterCommitTransaction;

        public event SessionManipulationEventHandler AfterRollbackTransaction;

        /// <summary>Raised on the parent when a nested unit of work committed into it; e.Session is the nested one.</summary>
        public event SessionManipulationEventHandler AfterCommitNestedUnitOfWork;

        public event ObjectManipulationEventHandler ObjectDeleting;

        public event ObjectManipulationEventHandler ObjectDeleted;

        /// <summary>Raised in a commit once for every object it inserted or updated, after the rows are written.</summary>
        public event ObjectManipulationEventHandler ObjectSaved;

        /// <summary>A unit of work always collects its changes in a transaction of its own; a plain session writes at once.</summary>
        public bool InTransaction => this is UnitOfWork;

        /// <summary>True once for the object being constructed to receive stored values; objects its constructor creates are new.</summary>
        internal bool TakeLoadingConstruction()
        {
            if (!constructingLoaded)
            {
                return false;
            }
            constructingLoaded = false;
            return true;
        }

        internal FirebirdDataStore Store => ((BaseDataLayer)DataLayer).Store;

        public XPClassInfo GetClassInfo<T>() => Dictionary.GetClassInfo(typeof(T));

        public XPClassInfo GetClassInfo(Type classType) => Dictionary.GetClassInfo(classType);

        public XPClassInfo GetClassInfo(object theObject) => Dictionary.GetClassInfo(theObject.GetType());

        // ---- objects and keys -----------------------------------------------------------------------------

        public object GetKeyValue(object theObject)
        {
            return theObject == null ? null : GetClassInfo(theObject).KeyProperty.GetValue(theObject);
        }

        public bool IsNewObject(object theObject) => theObject is PersistentBase o && newSet.Contains(o);

        public bool IsObjectToSave(object theObject) =>
            theObject is PersistentBase o && !o.IsDeleted && (newSet.Contains(o) || modifiedSet.Contains(o));

        public bool IsObjectToDelete(object theObject) => theObject is PersistentBase o && deleted.Contains(o);

        public ICollection GetObjectsToSave() => DirtyObjects().Where(o => !o.IsDeleted).ToList();

        public T GetObjectByKey<T>(object id) => (T)GetObjectByKey(GetClassInfo(typeof(T)), id);

        public object GetObjectByKey(Type classType, object id) => GetObjectByKey(GetClassInfo(classType), id);

        /// <summary>The object of the class (or a descendant) with the key; null when there is none.</summary>
        public object GetObjectByKey(XPClassInfo classInfo, object id)
        {
            if (id == null)
            {
                return null;
            }
            id = ConvertKey(classInfo, id);
            var found = FindInIdentity(classInfo, id);
            if (found != null)
            {
                return classInfo.ClassType.IsInstanceOfType(found) ? found : null;
            }
            found = newObjects.FirstOrDefault(o => classInfo.ClassType.IsInstanceOfType(o) && Equals(GetKeyValue(o), id));
            return found ?? FetchObjectByKey(classInfo, id);
        }

        public ICollection GetObjectsByKey(XPClassInfo classInfo, ICollection idCollection, bool alwaysGetFromDb)
        {
            var result = new List<object>();
            foreach (var id in idCollection)
            {
                var found = GetObjectByKey(classInfo, id);
                if (found != null)
                {
                    result.Add(found);
                }
            }
            return result;
        }

        /// <summary>The objects of the class as this session sees them, new and changed ones included, filtered in memory.</summary>
        public ICollection GetObjectsInTransaction(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting,
                                                   int skipSelectedRecords, int topSelectedRecords, bool selectDeleted)
        {
            return Select(GetObjectsCore(classInfo, true, selectDeleted), classInfo, criteria, sorting, skipSelectedRecords, topSelectedRecords);
        }

        /// <summary>The objects of the class as stored, filtered in memory.</summary>
        public ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting,
                                      int skipSelectedRecords, int topSelectedRecords, bool selectDeleted, bool force)
        {
            return Select(GetObjectsCore(classInfo, false, selectDeleted), classInfo, criteria, sorting, skipSelectedRecords, topSelectedRecords);
        }

        public T FindObject<T>(CriteriaOperator criteria) => FindObject<T>(PersistentCriteriaEvaluationBehavior.BeforeTransaction, criteria);

        public T FindObject<T>(PersistentCriteriaEvaluationBehavior behavior, CriteriaOperator criteria)
        {
            var classInfo = GetClassInfo(typeof(T));
            var all = GetObjectsCore(classInfo, behavior == PersistentCriteriaEvaluationBehavior.InTransaction, false);
            return (T)(object)all.FirstOrDefault(o => CriteriaEvaluation.Fit(o.ClassInfo, this, o, criteria));
        }

        private IList Select(IEnumerable<PersistentBase> objects, XPClassInfo classInfo, CriteriaOperator criteria,
                             SortingCollection sorting, int skip, int top)
        {
            IEnumerable<object> result = objects.Where(o => CriteriaEvaluation.Fit(o.ClassInfo, this, o, criteria));
            result = SortProperty.Apply(result, sorting, this);
            if (skip > 0)
            {
                result = result.Skip(skip);
            }
            if (top > 0)
            {
                result = result.Take(top);
            }
            return result.ToList();
        }

        /// <summary>Loads the members of the given association lists for each object.</summary>
        public void PreFetch<T>(IEnumerable<T> objects, params string[] memberNames)
        {
            PreFetch((IEnumerable)objects, memberNames);
        }

        public void PreFetch(IEnumerable objects, params string[] memberNames)
        {
            foreach (PersistentBase o in objects.Cast<PersistentBase>().ToList())
            {
                foreach (var name in memberNames)
                {
                    var member = o.ClassInfo.FindMember(name);
                    if (member != null && member.GetValue(o) is XPBaseCollection collection)
                    {
                        collection.Load();
                    }
                }
            }
        }

        // ---- saving and deleting ----------------------------------------------------------------------------

        /// <summary>Marks the object to be saved; a plain session saves at once, a unit of work on commit.</summary>
        public void Save(object theObject)
        {
            var o = (PersistentBase)theObject;
            if (o.IsDeleted)
            {
                return;
            }
            if (!newSet.Contains(o))
            {
                MarkModified(o);
            }
            if (!(this is UnitOfWork))
            {
                CommitTransaction();
            }
        }

        public void Save(ICollection objects)
        {
            foreach (var o in objects.Cast<object>().ToList())
            {
                Save(o);
            }
        }

        public void Delete(ICollection objects)
        {
            foreach (var o in objects.Cast<object>().ToList())
            {
                Delete(o);
            }
        }

        /// <summary>
        /// Deletes the object: aggregated lists and references go with it, other lists lose their reference to it.
        /// </summary>
        public void Delete(object theObject)
        {
            if (!(theObject is PersistentBase o) || o.IsDeleted)
            {
                return;
            }
            ObjectDeleting?.Invoke(this, new ObjectManipulationEventArgs(this, o));
            o.OnDeleting();
            o.IsDeletedValue = true;
            deleted.Add(o);
            foreach (var member in o.ClassInfo.Members)
            {
                if (member.IsManyToMany)
                {
                    foreach (var linked in GetLinkedObjects(o, member))
                    {
                        ChangeLink(o, member, linked, false);
                        if (member.IsAggregated)
                        {
                            Delete(linked);
                        }
                    }
                }
                else if (member.IsAssociationList)
                {
                    var reference = member.GetAssociatedMember();
                    foreach (var child in GetReferencingObjects(member.CollectionElementType, reference, o))
                    {
                        if (member.IsAggregated)
                        {
                            Delete(child);
                        }
                        else if (reference != null && !child.IsDeleted)
                        {
                            reference.SetValue(child, null);
                        }
                    }
                }
                else if (member.ReferenceType != null && member.GetValue(o) is PersistentBase referenced)
                {
                    var list = member.GetAssociatedMember();
                    if (list != null)
                    {
                        referenced.FindAssociationCollection(list)?.RemoveFromAssociation(o);
                    }
                    if (member.IsAggregated)
                    {
                        Delete(referenced);
                    }
                }
            }
            o.OnDeleted();
            o.CallOnChanged(nameof(PersistentBase.IsDeleted), false, true);
            ObjectDeleted?.Invoke(this, new ObjectManipulationEventArgs(this, o));
            if (!(this is UnitOfWork))
            {
                CommitTransaction();
            }
        }

        /// <summary>Re-reads the object's stored values, dropping its unsaved changes.</summary>
        public void Reload(object theObject)
        {
            var o = (PersistentBase)theObject;
            if (newSet.Contains(o))
            {
                return;
            }
            ReloadCore(o);
            o.ClearChanges();
            modifiedSet.Remove(o);
            modified.Remove(o);
            o.OnLoaded();
        }

        /// <summary>Writes all new, changed and deleted objects in one transaction.</summary>
        public void CommitTransaction()
        {
            BeforeCommitTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
            // OnSaving may change or create objects, so it runs before the lists are taken.
            var saving = DirtyObjects().Where(o => !o.IsDeleted).ToList();
            foreach (var o in saving)
            {
                o.OnSaving();
            }
            var toInsert = newObjects.Where(o => !o.IsDeleted).ToList();
            var toUpdate = modified.Where(o => !o.IsDeleted && !newSet.Contains(o)).ToList();
            var toDelete = deleted.Where(o => !newSet.Contains(o)).ToList();

            var links = linkChanges.Where(c => !IsDroppedNewObject(c.Owner) && !IsDroppedNewObject(c.Element)).ToList();

            CommitCore(toInsert, toUpdate, toDelete, links);

            foreach (var o in toInsert)
            {
                AddToIdentity(o);
            }
            foreach (var o in toDelete)
            {
                RemoveFromIdentity(o);
            }
            foreach (var o in newObjects.Where(o => o.IsDeleted))
            {
                o.IsInvalidatedValue = true;
            }
            // Raised while the commit's lists still stand, so IsNewObject tells inserted objects from updated ones.
            foreach (var o in toInsert.Concat(toUpdate))
            {
                ObjectSaved?.Invoke(this, new ObjectManipulationEventArgs(this, o));
            }
            newObjects.Clear();
            newSet.Clear();
            modified.Clear();
            modifiedSet.Clear();
            deleted.Clear();
            linkChanges.Clear();
            foreach (var o in toInsert.Concat(toUpdate))
            {
                o.ClearChanges();
            }
            foreach (var o in toInsert.Concat(toUpdate))
            {
                o.OnSaved();
            }
            AfterCommitTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
        }

        /// <summary>Drops every unsaved change: old values come back, new objects leave the session, deleted ones return.</summary>
        public void RollbackTransaction()
        {
            foreach (var o in modified.ToList())
            {
                foreach (var pair in o.OldValues.ToList())
                {
                    var current = pair.Key.GetValue(o);
                    o.LoadMember(pair.Key, pair.Value);
                    FixAssociation(o, pair.Key, current, pair.Value);
                    o.CallOnChanged(pair.Key.Name, current, pair.Value);
                }
                o.ClearChanges();
            }
            foreach (var o in newObjects.ToList())
            {
                foreach (var member in o.ClassInfo.Members.Where(m => m.ReferenceType != null))
                {
                    FixAssociation(o, member, member.GetValue(o), null);
                }
                o.IsInvalidatedValue = true;
            }
            foreach (var o in deleted.Where(o => !newSet.Contains(o)))
            {
                o.IsDeletedValue = false;
            }
            foreach (var change in Enumerable.Reverse(linkChanges).ToList())
            {
                ShowLink(change.Member, change.Owner, change.Element, !change.Add);
            }
            linkChanges.Clear();
            newObjects.Clear();
            newSet.Clear();
            modified.Clear();
            modifiedSet.Clear();
            deleted.Clear();
            AfterRollbackTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
        }

        public NestedUnitOfWork BeginNestedUnitOfWork() => new NestedUnitOfWork(this);

        /// <summary>Removes for good the rows of stored classes that deferred deletion only marked as deleted.</summary>
        public void PurgeDeletedObjects()
        {
            Store.PurgeDeleted(Dictionary.Classes.Cast<XPClassInfo>().Where(c => c.HasTable));
        }

        // ---- schema -------------------------------------------------------------------------------------------

        /// <summary>Creates the table (and any missing columns and indexes) of every stored class the dictionary knows.</summary>
        public void UpdateSchema()
        {
            Store.UpdateSchema(Dictionary.Classes.Cast<XPClassInfo>().Where(c => c.HasTable), true);
        }

        public void UpdateSchema(params Type[] types)
        {
            Store.UpdateSchema(types.Select(GetClassInfo).Where(c => c.HasTable), true);
        }

        /// <summary>Writes one XPObjectType row per stored class (type name and assembly).</summary>
        public void CreateObjectTypeRecords()
        {
            Store.CreateObjectTypeRecords(Dictionary.Classes.Cast<XPClassInfo>().Where(c => c.HasTable));
        }

        public virtual void Dispose()
        {
        }

        // ---- internals --------------------------------------------------------------------------------------

        /// <summary>Creates a new object of the class through its (Session) or (UnitOfWork) constructor.</summary>
        internal static object Construct(XPClassInfo classInfo, Session session)
        {
            var ctor = classInfo.ClassType.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                                           | System.Reflection.BindingFlags.NonPublic)
                .Where(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(session))
                .OrderByDescending(c => c.GetParameters()[0].ParameterType == typeof(UnitOfWork))
                .FirstOrDefault()
                ?? throw new InvalidOperationException($"'{classInfo.FullName}' has no constructor taking {session.GetType().Name}.");
            try
            {
                return ctor.Invoke(new object[] { session });
            }
            catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Creates an object that is about to receive stored values: no AfterConstruction, not new.</summary>
        internal PersistentBase ConstructLoaded(XPClassInfo classInfo)
        {
            constructingLoaded = true;
            try
            {
                return (PersistentBase)Construct(classInfo, this);
            }
            finally
            {
                constructingLoaded = false;
            }
        }

        internal void RegisterNewObject(PersistentBase o)
        {
            if (newSet.Add(o))
            {
                newObjects.Add(o);
            }
        }

        internal void OnMemberChanged(PersistentBase o, XPMemberInfo member, object oldValue, object newValue)
        {
            if (!newSet.Contains(o))
            {
                MarkModified(o);
            }
            FixAssociation(o, member, oldValue, newValue);
        }

        private void MarkModified(PersistentBase o)
        {
            if (modifiedSet.Add(o))
            {
                modified.Add(o);
            }
        }

        /// <summary>Moves the object between the loaded association lists of its old and new owner.</summary>
        internal static void FixAssociation(PersistentBase o, XPMemberInfo member, object oldValue, object newValue)
        {
            if (member.ReferenceType == null || member.AssociationName == null)
            {
                return;
            }
            var list = member.GetAssociatedMember();
            if (list == null)
            {
                return;
            }
            (oldValue as PersistentBase)?.FindAssociationCollection(list)?.RemoveFromAssociation(o);
            (newValue as PersistentBase)?.FindAssociationCollection(list)?.AddFromAssociation(o);
        }

        internal IEnumerable<PersistentBase> DirtyObjects() => newObjects.Concat(modified.Where(o => !newSet.Contains(o)));

        private static Type IdentityRoot(XPClassInfo classInfo)
        {
            var type = classInfo.ClassType;
            while (type.BaseType != null && type.BaseType != typeof(PersistentBase))
            {
                type = type.BaseType;
            }
            return type;
        }

        internal static object ConvertKey(XPClassInfo classInfo, object id)
        {
            var keyType = classInfo.KeyProperty?.MemberType;
            if (keyType == null || keyType.IsInstanceOfType(id))
            {
                return id;
            }
            return Convert.ChangeType(id, Nullable.GetUnderlyingType(keyType) ?? keyType);
        }

        internal PersistentBase FindInIdentity(XPClassInfo classInfo, object id)
        {
            return identity.TryGetValue((IdentityRoot(classInfo), id), out var found) ? found : null;
        }

        internal void AddToIdentity(PersistentBase o)
        {
            if (this is NestedUnitOfWork)
            {
                // A nested unit of work finds its objects through the parent.
                return;
            }
            identity[(IdentityRoot(o.ClassInfo), GetKeyValue(o))] = o;
        }

        private void RemoveFromIdentity(PersistentBase o)
        {
            identity.Remove((IdentityRoot(o.ClassInfo), GetKeyValue(o)));
        }

        /// <summary>
        /// Objects of the class: the stored ones (through the identity map) and, in transaction, the new and
        /// changed ones of this session; deleted ones only when asked for.
        /// </summary>
        internal List<PersistentBase> GetObjectsCore(XPClassInfo classInfo, bool inTransaction, bool selectDeleted)
        {
            var fetched = FetchObjects(classInfo, null, null, selectDeleted);
            if (!inTransaction)
            {
                return fetched;
            }
            return Distinct(fetched.Concat(DirtyObjects().Where(o => classInfo.ClassType.IsInstanceOfType(o))))
                .Where(o => selectDeleted || !o.IsDeleted).ToList();
        }

        /// <summary>Objects of the class whose reference member points at the owner, as this session sees them.</summary>
        internal List<PersistentBase> GetReferencingObjects(XPClassInfo classInfo, XPMemberInfo reference, PersistentBase owner)
        {
            if (reference == null || classInfo == null)
            {
                return new List<PersistentBase>();
            }
            var fetched = newSet.Contains(owner) ? new List<PersistentBase>() : FetchObjects(classInfo, reference, owner, false);
            return Distinct(fetched.Concat(DirtyObjects().Where(o => classInfo.ClassType.IsInstanceOfType(o))))
                .Where(o => !o.IsDeleted && ReferenceEquals(reference.GetValue(o), owner)).ToList();
        }

        private static IEnumerable<PersistentBase> Distinct(IEnumerable<PersistentBase> objects) =>
            objects.Distinct(ReferenceEqualityComparer.Instance).Cast<PersistentBase>();

        /// <summary>Reads objects from this session's source: the database here, the parent session in a nested one.</summary>
        internal virtual List<PersistentBase> FetchObjects(XPClassInfo classInfo, XPMemberInfo reference, PersistentBase owner, bool selectDeleted)
        {
            var result = new List<PersistentBase>();
            foreach (var stored in Dictionary.GetStoredClasses(classInfo))
            {
                var rows = reference == null
                    ? Store.SelectRows(stored, null, null, selectDeleted)
                    : Store.SelectRows(stored, reference, GetKeyValue(owner), selectDeleted);
                foreach (var row in rows)
                {
                    result.Add(Materialize(stored, row));
                }
            }
            return result;
        }

        internal virtual PersistentBase FetchObjectByKey(XPClassInfo classInfo, object id)
        {
            foreach (var stored in Dictionary.GetStoredClasses(classInfo))
            {
                var row = Store.SelectRows(stored, stored.KeyProperty, id, true).FirstOrDefault();
                if (row != null)
                {
                    return Materialize(stored, row);
                }
            }
            return null;
        }

        internal virtual void ReloadCore(PersistentBase o)
        {
            var stored = o.ClassInfo;
            var row = Store.SelectRows(stored, stored.KeyProperty, GetKeyValue(o), true).FirstOrDefault();
            if (row == null)
            {
                return;
            }
            foreach (var pair in Store.GetColumns(stored).Zip(row))
            {
                var old = pair.First.GetValue(o);
                var value = ResolveStoredValue(pair.First, pair.Second);
                o.LoadMember(pair.First, value);
                FixAssociation(o, pair.First, old, value);
            }
            o.IsDeletedValue = o.GCRecordValue != null;
        }

        /// <summary>Returns the object for a stored row: the one in the identity map, or a new one filled from the row.</summary>
        private PersistentBase Materialize(XPClassInfo stored, object[] row)
        {
            var columns = Store.GetColumns(stored);
            var key = Store.FromDb(columns[0], row[0]);
            var existing = FindInIdentity(stored, key);
            if (existing != null)
            {
                return existing;
            }
            var o = ConstructLoaded(stored);
            o.LoadMember(columns[0], key);
            AddToIdentity(o);
            o.OnLoading();
            for (int i = 1; i < columns.Count; i++)
            {
                o.LoadMember(columns[i], ResolveStoredValue(columns[i], row[i]));
            }
            o.IsDeletedValue = o.GCRecordValue != null;
            o.IsLoadingValue = false;
            o.OnLoaded();
            return o;
        }

        private object ResolveStoredValue(XPMemberInfo member, object raw)
        {
            var value = Store.FromDb(member, raw);
            if (member.ReferenceType != null && value != null)
            {
                value = GetObjectByKey(member.ReferenceType, value);
            }
            return value;
        }

        /// <summary>Writes the changes to the database (a nested unit of work writes them into its parent instead).</summary>
        internal virtual void CommitCore(List<PersistentBase> toInsert, List<PersistentBase> toUpdate, List<PersistentBase> toDelete,
                                         List<LinkChange> links)
        {
            Store.Commit(toInsert, toUpdate, toDelete, links);
        }

        private bool IsDroppedNewObject(PersistentBase o) => o.IsDeleted && newSet.Contains(o);

        // ---- many-to-many ----------------------------------------------------------------------------------

        /// <summary>Links or unlinks two objects of a many-to-many association; both loaded lists follow.</summary>
        internal void ChangeLink(PersistentBase owner, XPMemberInfo member, PersistentBase element, bool add)
        {
            var canonical = LinkChange.Canonical(member);
            var (first, second) = canonical == member ? (owner, element) : (element, owner);
            var pending = linkChanges.FirstOrDefault(c => c.Member == canonical && ReferenceEquals(c.Owner, first) && ReferenceEquals(c.Element, second));
            if (pending != null)
            {
                if (pending.Add == add)
                {
                    return;
                }
                linkChanges.Remove(pending);
            }
            else
            {
                linkChanges.Add(new LinkChange(canonical, first, second, add));
            }
            ShowLink(canonical, first, second, add);
        }

        private static void ShowLink(XPMemberInfo canonical, PersistentBase owner, PersistentBase element, bool add)
        {
            var other = canonical.GetAssociatedMember();
            var ownerList = owner.FindAssociationCollection(canonical);
            var elementList = element.FindAssociationCollection(other);
            if (add)
            {
                ownerList?.AddFromAssociation(element);
                elementList?.AddFromAssociation(owner);
            }
            else
            {
                ownerList?.RemoveFromAssociation(element);
                elementList?.RemoveFromAssociation(owner);
            }
        }

        /// <summary>The objects linked to the owner through a many-to-many list, pending changes included.</summary>
        internal List<PersistentBase> GetLinkedObjects(PersistentBase owner, XPMemberInfo member)
        {
            var result = newSet.Contains(owner) ? new List<PersistentBase>() : FetchLinkedObjects(owner, member);
            var canonical = LinkChange.Canonical(member);
            foreach (var change in linkChanges.Where(c => c.Member == canonical))
            {
                var element = canonical == member
                    ? (ReferenceEquals(change.Owner, owner) ? change.Element : null)
                    : (ReferenceEquals(change.Element, owner) ? change.Owner : null);
                if (element == null)
                {
                    continue;
                }
                result.Remove(element);
                if (change.Add)
                {
                    result.Add(element);
                }
            }
            return result.Where(o => !o.IsDeleted).ToList();
        }

        internal virtual List<PersistentBase> FetchLinkedObjects(PersistentBase owner, XPMemberInfo member)
        {
            return Store.SelectLinkedKeys(member, GetKeyValue(owner))
                .Select(key => (PersistentBase)GetObjectByKey(member.CollectionElementType, key))
                .Where(o => o != null).ToList();
        }

        internal void RaiseAfterCommitNested(Session nested)
        {
            AfterCommitNestedUnitOfWork?.Invoke(this, new SessionManipulationEventArgs(nested));
        }

        internal PersistentBase FindNewObject(Func<PersistentBase, bool> predicate) => newObjects.FirstOrDefault(predicate);
    }

    /// <summary>A session that keeps every change until CommitChanges.</summary>
    public class UnitOfWork : Session
    {
        public UnitOfWork()
        {
        }

        public UnitOfWork(IDataLayer layer)
            : base(layer)
        {
        }

        public UnitOfWork(XPDictionary dictionary)
            : base(dictionary)
        {
        }

        internal UnitOfWork(Session parent, bool nested)
            : base(parent.DataLayer)
        {
        }

        public void CommitChanges() => CommitTransaction();

        public void ReloadChangedObjects() => RollbackTransaction();
    }

    /// <summary>
    /// A unit of work inside another session: it works on its own copies of the parent's objects and, on commit,
    /// writes its changes into the parent's objects (not the database).
    /// </summary>
    public class NestedUnitOfWork : UnitOfWork
    {
        private readonly Dictionary<PersistentBase, PersistentBase> toNested = new Dictionary<PersistentBase, PersistentBase>(ReferenceEqualityComparer.Instance);
        private readonly Dictionary<PersistentBase, PersistentBase> toParent = new Dictionary<PersistentBase, PersistentBase>(ReferenceEqualityComparer.Instance);

        internal NestedUnitOfWork(Session parent)
            : base(parent, true)
        {
            Parent = parent;
            CaseSensitive = parent.CaseSensitive;
            TrackPropertiesModifications = parent.TrackPropertiesModifications;
        }

        public Session Parent { get; }

        public T GetNestedObject<T>(T obj) => (T)GetNestedObject((object)obj);

        /// <summary>This unit of work's copy of a parent object (created on first request).</summary>
        public object GetNestedObject(object obj)
        {
            if (!(obj is PersistentBase source))
            {
                return obj;
            }
            if (ReferenceEquals(source.Session, this))
            {
                return source;
            }
            if (!ReferenceEquals(source.Session, Parent))
            {
                // An object of another session: find its counterpart in the parent by key.
                source = Parent.IsNewObject(source) ? source : (PersistentBase)Parent.GetObjectByKey(source.ClassInfo, GetKeyValue(source));
                if (source == null)
                {
                    return null;
                }
            }
            if (toNested.TryGetValue(source, out var nested))
            {
                return nested;
            }
            nested = ConstructLoaded(source.ClassInfo);
            toNested[source] = nested;
            toParent[nested] = source;
            nested.OnLoading();
            CopyFromParent(source, nested);
            nested.IsDeletedValue = source.IsDeleted;
            nested.IsLoadingValue = false;
            nested.OnLoaded();
            return nested;
        }

        public T GetParentObject<T>(T obj) => (T)GetParentObject((object)obj);

        /// <summary>The parent's object for a nested one; null for an object created here and not yet committed.</summary>
        public object GetParentObject(object obj)
        {
            if (!(obj is PersistentBase o))
            {
                return obj;
            }
            if (ReferenceEquals(o.Session, Parent))
            {
                return o;
            }
            if (ReferenceEquals(o.Session, this))
            {
                return toParent.TryGetValue(o, out var parent) ? parent : null;
            }
            if (o.Session is NestedUnitOfWork other && ReferenceEquals(other.Parent, Parent))
            {
                return other.GetParentObject(o);
            }
            var key = GetKeyValue(o);
            return Parent.GetObjectByKey(o.ClassInfo, key);
        }

        private void CopyFromParent(PersistentBase source, PersistentBase nested)
        {
            foreach (var member in Store.GetColumns(source.ClassInfo))
            {
                var value = member.GetValue(source);
                if (member.ReferenceType != null)
                {
                    value = GetNestedObject(value);
                }
                nested.LoadMember(member, value);
            }
        }

        internal override List<PersistentBase> FetchObjects(XPClassInfo classInfo, XPMemberInfo reference, PersistentBase owner, bool selectDeleted)
        {
            List<PersistentBase> fromParent;
            if (reference == null)
            {
                fromParent = Parent.GetObjectsCore(classInfo, true, selectDeleted);
            }
            else
            {
                var parentOwner = GetParentObject(owner);
                fromParent = parentOwner == null ? new List<PersistentBase>() : Parent.GetReferencingObjects(classInfo, reference, parentOwner);
            }
            return fromParent.Select(p => GetNestedObject(p)).ToList();
        }

        internal override PersistentBase FetchObjectByKey(XPClassInfo classInfo, object id)
        {
            return (PersistentBase)GetNestedObject(Parent.GetObjectByKey(classInfo, id));
        }

        internal override void ReloadCore(PersistentBase o)
        {
            if (toParent.TryGetValue(o, out var source))
            {
                foreach (var member in Store.GetColumns(o.ClassInfo))
                {
                    var old = member.GetValue(o);
                    var value = member.ReferenceType != null ? GetNestedObject(member.GetValue(source)) : member.GetValue(source);
                    o.LoadMember(member, value);
                    FixAssociation(o, member, old, value);
                }
            }
        }

        internal override List<PersistentBase> FetchLinkedObjects(PersistentBase owner, XPMemberInfo member)
        {
            var parentOwner = GetParentObject(owner);
            return parentOwner == null
                ? new List<PersistentBase>()
                : Parent.GetLinkedObjects(parentOwner, member).Select(p => GetNestedObject(p)).ToList();
        }

        internal override void CommitCore(List<PersistentBase> toInsert, List<PersistentBase> toUpdate, List<PersistentBase> toDelete,
                                          List<LinkChange> links)
        {
            // New objects first get their parent counterparts, so references between them can be translated.
            foreach (var o in toInsert)
            {
                if (!toParent.ContainsKey(o))
                {
                    var parent = (PersistentBase)Session.Construct(o.ClassInfo, Parent);
                    toParent[o] = parent;
                    toNested[parent] = o;
                }
            }
            foreach (var o in toInsert)
            {
                CopyToParent(o, Store.GetColumns(o.ClassInfo).Where(m => !m.IsKey && !(m is ServiceField)));
            }
            foreach (var o in toUpdate)
            {
                CopyToParent(o, o.OldValues.Select(p => p.Key).Where(m => !(m is ServiceField)).ToList());
            }
            foreach (var link in links)
            {
                var owner = GetParentObject(link.Owner);
                var element = GetParentObject(link.Element);
                if (owner != null && element != null)
                {
                    Parent.ChangeLink(owner, link.Member, element, link.Add);
                }
            }
            foreach (var o in toDelete)
            {
                Parent.Delete(GetParentObject(o));
            }
            Parent.RaiseAfterCommitNested(this);
        }

        private void CopyToParent(PersistentBase o, IEnumerable<XPMemberInfo> members)
        {
            var parent = toParent[o];
            foreach (var member in members)
            {
                var value = member.GetValue(o);
                if (member.ReferenceType != null)
                {
                    value = GetParentObject(value);
                }
                if (!Equals(member.GetValue(parent), value))
                {
                    member.SetValue(parent, value);
                }
            }
        }
    }

    /// <summary>A pending link or unlink of two objects in a many-to-many association.</summary>
    internal sealed class LinkChange
    {
        public LinkChange(XPMemberInfo member, PersistentBase owner, PersistentBase element, bool add)
        {
            Member = member;
            Owner = owner;
            Element = element;
            Add = add;
        }

        /// <summary>The end of the association the pair is recorded for (the same end whichever side changed).</summary>
        public XPMemberInfo Member { get; }

        public PersistentBase Owner { get; }

        public PersistentBase Element { get; }

        public bool Add { get; }

        public static XPMemberInfo Canonical(XPMemberInfo member)
        {
            var other = member.GetAssociatedMember();
            return string.CompareOrdinal(member.ToString(), other.ToString()) <= 0 ? member : other;
        }
    }
}
