/*
 * Keeps a bindable list of model objects of type T, loaded through a unit of work from the data
 * session by a LINQ query, a criteria function or a custom loader. Every constructor ends in
 * Initialize, which builds the list manager and the weak listeners and then subscribes them. A
 * ListChanged handler stamps UpdatedAt on edited items; it is detached around its own write,
 * around reloads and between session events, so loading doesn't stamp. Create looks up a factory
 * by the requested subtype, builds the object and adds it to the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

public class PortfolioCollection<T> : PortfolioCollectionBase<T> where T : ModelObjectBase
{
  private LogFileNameFormatter fileNameFormatter;
  private IDataSession dataSession;
  /// <summary>
  /// All querying, sorting and membership checks go through this manager.
  /// </summary>
  private UnitOfWorkObjectList<T> customBindingListManager;
  /// <summary>
  /// Kept in fields so the same listener instances are the ones handed to the weak event managers.
  /// </summary>
  private WeakEventListener<ObjectManipulationEventArgs> objectDeletingListener;
  private WeakEventListener<ObjectManipulationEventArgs> objectSavedListener;
  private WeakEventListener<ValueEventArgs<IDataSession>> sessionEventListener;
  private WeakEventListener<ValueEventArgs<IDataSession>> sessionChangedListener;
  /// <summary>
  /// Maps a requested subtype to the factory Create uses; the protected constructor stores the
  /// caller's dictionary as is, so later registrations land in that same dictionary.
  /// </summary>
  private Dictionary<Type, ObjectFactory<T>> findObjectByTypeSource;

  /// <summary>
  /// The default query passes every object of type T through unfiltered.
  /// </summary>
  public PortfolioCollection(IDataSession dataSession) : this(dataSession, (session, query) => from o in query select o)
  {

  }

  public PortfolioCollection(IDataSession dataSession, Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query)
  {
    Initialize(dataSession, new SessionQueryCache<T>(query));
  }

  public PortfolioCollection(IDataSession dataSession, Func<UnitOfWork, CriteriaOperator> criteria)
  {
    Initialize(dataSession, new CriteriaObjectSource<T>(criteria));
  }

  protected PortfolioCollection(IDataSession dataSession, IObjectLoader<T> loader, Dictionary<Type, ObjectFactory<T>> findObjectByTypeSource)
  {
    Initialize(dataSession, loader, findObjectByTypeSource);
  }

  public override IReadOnlyDictionary<Type, ObjectFactory<T>> ModelStateFindObjectByTypeSource
  {
    get
    {
      return this.findObjectByTypeSource;
    }
  }

  public override IObjectLoader<T> GetQuery()
  {
    return this.customBindingListManager.GetQuery();
  }

  private void Initialize(IDataSession dataSession, IObjectLoader<T> loader)
  {
    Initialize(dataSession, loader, new Dictionary<Type, ObjectFactory<T>>());
  }

  /// <summary>
  /// The fields must be set before SubscribeEvents, which reads PortfolioManagerState (the data
  /// session) and the list manager.
  /// </summary>
  private void Initialize(IDataSession dataSession, IObjectLoader<T> loader, Dictionary<Type, ObjectFactory<T>> findObjectByTypeSource)
  {
    this.fileNameFormatter = new LogFileNameFormatter();
    this.dataSession = dataSession;
    this.findObjectByTypeSource = findObjectByTypeSource;
    this.customBindingListManager = new UnitOfWorkObjectList<T>(dataSession.CreateUnitOfWork(), loader);
    this.objectDeletingListener = new WeakEventListener<ObjectManipulationEventArgs>(OnObjectDeleting);
    this.objectSavedListener = new WeakEventListener<ObjectManipulationEventArgs>(OnObjectSaved);
    this.sessionEventListener = new WeakEventListener<ValueEventArgs<IDataSession>>(OnSessionEvent);
    this.sessionChangedListener = new WeakEventListener<ValueEventArgs<IDataSession>>(OnSessionChanged);

    SubscribeEvents();
  }

  private void SubscribeEvents()
  {
    CatchObjsLoading();

    WeakEventManagerBase<ObjectDeletingBinder, Session>.AddListener(this.PortfolioManagerState.CreateUnitOfWork(), this.objectDeletingListener);
    WeakEventManagerBase<ObjectSaveBinder, Session>.AddListener(this.PortfolioManagerState.CreateUnitOfWork(), this.objectSavedListener);
    WeakEventManagerBase<SessionEventBinder, IDataSession>.AddListener(this.PortfolioManagerState, this.sessionEventListener);
    WeakEventManagerBase<SessionChangeBinder, IDataSession>.AddListener(this.PortfolioManagerState, this.sessionChangedListener);
  }

  /// <summary>
  /// Each call adds the handler again, so calls must be balanced by DontCatchObjsLoading; two
  /// attaches in a row would run OnListChanged twice per change.
  /// </summary>
  private void CatchObjsLoading()
  {
    this.customBindingListManager.GetBindingList().ListChanged += OnListChanged;
  }

  private void DontCatchObjsLoading()
  {
    this.customBindingListManager.GetBindingList().ListChanged -= OnListChanged;
  }

  /// <summary>
  /// The handler is raised only for objects of type T that RemoveObject reports it removed from
  /// this list; objects of other types or not listed are ignored.
  /// </summary>
  private void OnObjectDeleting(object sender, ObjectManipulationEventArgs e)
  {
    T dmObj = e.Object as T;

    if (dmObj != null && this.customBindingListManager.RemoveObject(dmObj))
    {
      this.OnInterestedAssociateObjectManipulation(dmObj);
    }
  }

  private void OnObjectSaved(object sender, ObjectManipulationEventArgs e)
  {
    T dmObj = e.Object as T;

    // Objects of other types, or ones this list doesn't hold, are ignored.
    if (dmObj != null && this.IsTracked(dmObj))
    {
      if (this.dataSession.CreateUnitOfWork().IsNewObject(dmObj))
      {
        this.OnNewInterestedAssociateCascadeDeleted(dmObj);
      }
      else
      {
        this.OnInterestedAssociateCascadeDeleted(dmObj);
      }
    }
  }

  /// <summary>
  /// Detaches the stamping handler; OnSessionChanged reattaches it, so the two events must arrive
  /// in pairs to keep it attached once.
  /// </summary>
  private void OnSessionEvent(object sender, ValueEventArgs<IDataSession> e)
  {
    DontCatchObjsLoading();
  }

  private void OnSessionChanged(object sender, ValueEventArgs<IDataSession> e)
  {
    CatchObjsLoading();
  }

  /// <summary>
  /// Only ItemChanged counts: adds, removes and resets leave UpdatedAt alone. Detaching first keeps
  /// the write to UpdatedAt from re-entering this handler if it raises another ItemChanged; for
  /// example, an edit at index 3 stamps only item 3.
  /// </summary>
  private void OnListChanged(object sender, ListChangedEventArgs e)
  {
    if (e.ListChangedType == ListChangedType.ItemChanged)
    {
      DontCatchObjsLoading();

      ((CustomBindingList<T>) sender)[e.NewIndex].UpdatedAt = DateTime.Now;

      CatchObjsLoading();
    }
  }

  public override void ReloadAll()
  {
    this.RefreshItems(this.DatabaseModelObjectCollection);
  }

  /// <summary>
  /// The items are copied first so the loop doesn't enumerate a collection its own body may change.
  /// </summary>
  public override void RefreshItems(IEnumerable<T> items)
  {
    foreach (T dmObj in EnumerableExtensions.ToBufferedList(items))
    {
      this.RefreshItem(dmObj);
    }
  }

  public override void RefreshItem(T dmObj)
  {
    dmObj.Delete();
  }

  /// <summary>
  /// A second registration for the same type replaces the first without error.
  /// </summary>
  public override void RegisterFactory(Type type, ObjectFactory<T> findObjectMethod)
  {
    this.findObjectByTypeSource[type] = findObjectMethod;
  }

  /// <summary>
  /// The binding list is fetched each time the wrapped factory runs, not once at registration, so
  /// the list factory sees the list as it then is.
  /// </summary>
  public override void RegisterFactory(Type type, ObjectListFactory<T> findObjectMethod)
  {
    this.findObjectByTypeSource[type] = new ObjectFactory<T>((session, keys) => findObjectMethod(session, this.customBindingListManager.GetBindingList(), keys));
  }

  /// <summary>
  /// Throws KeyNotFoundException when no factory is registered for SubT; the cast through object
  /// throws InvalidCastException when the built object isn't a SubT.
  /// </summary>
  public override SubT Create<SubT>(params object[] keys)
  {
    return (SubT) (object) LoadObject(this.findObjectByTypeSource[typeof(SubT)], keys);
  }

  private T LoadObject(ObjectFactory<T> findObjectMethod, object[] keys)
  {
    // Each call gets the unit of work from CreateUnitOfWork on the data session.
    T dmObj = findObjectMethod.Invoke(this.dataSession.CreateUnitOfWork(), keys);

    this.customBindingListManager.AddObject(dmObj);

    return dmObj;
  }

  public override bool Contains(T dmObj)
  {
    return this.customBindingListManager.RemoveObject(dmObj);
  }

  public override void Attach(T dmObj)
  {
    // The check keeps the same object from being added twice.
    if (!this.customBindingListManager.ContainsObject(dmObj))
    {
      this.customBindingListManager.AddObject(dmObj);
    }
  }

  public override bool IsTracked(T dmObj)
  {
    return this.customBindingListManager.ContainsObject(dmObj);
  }

  /// <summary>
  /// The handler is detached during the refresh so reloaded items aren't stamped as edited.
  /// </summary>
  public override void Reset()
  {
    this.DontCatchObjsLoading();
    this.customBindingListManager.Refresh();
    this.CatchObjsLoading();
  }

  public override void Reset(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query)
  {
    this.Reset(new SessionQueryCache<T>(query));
  }

  public override void Reset(Func<UnitOfWork, CriteriaOperator> query)
  {
    this.Reset(new CriteriaObjectSource<T>(query));
  }

  /// <summary>
  /// Same detach-and-reattach guard as Reset(), but swapping in a new loader instead of re-running
  /// the current one.
  /// </summary>
  public override void Reset(IObjectLoader<T> loader)
  {
    this.DontCatchObjsLoading();
    this.customBindingListManager.ApplyQuery(loader);
    this.CatchObjsLoading();
  }

  public override void ApplyFilter(Func<UnitOfWork, CriteriaOperator> query)
  {
    this.customBindingListManager.SetQuery(query);
  }

  public override void ApplyFilter(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query)
  {
    this.customBindingListManager.SetQuery(query);
  }

  /// <summary>
  /// Unlike Reset, the filter overloads pass the query on without detaching the stamping handler.
  /// </summary>
  public override void ApplyFilter(IObjectLoader<T> loader)
  {
    this.customBindingListManager.SetQuery(loader);
  }

  public override void ApplySort(string propertyName, ListSortDirection direction)
  {
    this.customBindingListManager.Sort(propertyName, direction);
  }

  public override void ApplySort(PropertyDescriptor prop, ListSortDirection direction)
  {
    this.customBindingListManager.Sort(prop, direction);
  }

  public override void ApplySort(Comparison<T> comparison)
  {
    this.customBindingListManager.Sort(comparison);
  }

  /// <summary>
  /// Only the sort is cleared; the query and loaded items stay as they are.
  /// </summary>
  public override void Rebuild()
  {
    this.customBindingListManager.ClearSort();
  }

  public override ReadOnlyCustomBindingList<T> DatabaseModelObjectCollection
  {
    get
    {
      if (!this.customBindingListManager.IsQueryReloadPending())
      {
        this.customBindingListManager.ForceReload();
      }

      return this.customBindingListManager.GetReadOnlyBindingList();
    }
  }

  /// <summary>
  /// Returns the same read-only list as DatabaseModelObjectCollection, without that property's
  /// reload check.
  /// </summary>
  public override ReadOnlyCustomBindingList<T> DatabaseModelObjectCollectionSource
  {
    get
    {
      return this.customBindingListManager.GetReadOnlyBindingList();
    }
  }

  /// <summary>
  /// The data session given at construction; listeners and units of work come from it.
  /// </summary>
  public override IDataSession PortfolioManagerState
  {
    get
    {
      return this.dataSession;
    }
  }
}
