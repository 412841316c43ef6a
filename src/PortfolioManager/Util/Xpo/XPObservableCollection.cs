using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

namespace PortfolioManager.Util.Xpo
{
  // The namespace PortfolioManager.Session would otherwise hide the XPO session type here.
  using Session = DevExpress.Xpo.Session;

  /// <summary>
  /// XPO collection that also raises INotifyCollectionChanged, so WPF bindings see adds, removes
  /// and resets.
  /// </summary>
  public sealed class XPObservableCollection<T> : XPCollection<T>, INotifyCollectionChanged
  {
    #region Declarations

    /// <summary>
    /// Guards only handler subscription and removal; raising the event does not take this lock.
    /// </summary>
    private object threadLock = new object();

    private NotifyCollectionChangedEventHandler collectionChanged;

    #endregion

    #region Constructors

    public XPObservableCollection(Session session, object resolveData, XPMemberInfo resolveProperty)
      : base(session, resolveData, resolveProperty)
    {
      // Nothing to do here.
    }

    public XPObservableCollection()
      : base()
    {
      // Nothing to do here.
    }

    public XPObservableCollection(CriteriaOperator criteria, params SortProperty[] sorting)
      : base(criteria, sorting)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(Session session)
      : base(session)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(Session session, CriteriaOperator criteria, params SortProperty[] sorting)
      : base(session, criteria, sorting)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(Session session, bool trackPropertiesChanges)
      : base(session, trackPropertiesChanges)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(Session session, IEnumerable classInfo, CriteriaOperator criteria, bool trackPropertiesChanges)
      : base(session, classInfo, criteria, trackPropertiesChanges)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(Session session, IEnumerable classInfo, CriteriaOperator criteria)
      : base(session, classInfo, criteria)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(Session session, IEnumerable classInfo)
      : base(session, classInfo)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(Session session, XPBaseCollection baseCollection, CriteriaOperator criteria, bool trackPropertiesChanges)
      : base(session, baseCollection, criteria, trackPropertiesChanges)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(Session session, XPBaseCollection baseCollection, CriteriaOperator criteria)
      : base(session, baseCollection, criteria)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(XPBaseCollection baseCollection, CriteriaOperator criteria)
      : base(baseCollection, criteria)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(XPBaseCollection baseCollection, CriteriaOperator criteria, bool trackPropertiesChanges)
      : base(baseCollection, criteria, trackPropertiesChanges)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(XPBaseCollection baseCollection)
      : base(baseCollection)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(Session session, XPBaseCollection baseCollection)
      : base(session, baseCollection)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(PersistentCriteriaEvaluationBehavior behavior, Session session, CriteriaOperator criteria, bool trackPropertiesChanges)
      : base(behavior, session, criteria, trackPropertiesChanges)
    {
      // Nothing to do here.
    }

    public XPObservableCollection(PersistentCriteriaEvaluationBehavior behavior, Session session, CriteriaOperator criteria)
      : base(behavior, session, criteria)
    {
      // Nothing to do here.
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs when the collection changes.
    /// </summary>
    event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
    {
      add { lock (threadLock) { collectionChanged += value; } }
      remove { lock (threadLock) { collectionChanged -= value; } }
    }

    #endregion

    #region Methods

    protected override void OnCollectionChanged(XPCollectionChangedEventArgs e)
    {
      // Base handling runs first so XPO listeners see the change before the WPF notification goes
      // out.
      base.OnCollectionChanged(e);

      // Only the after-add and after-remove stages are forwarded; the other change types raise
      // nothing here.
      switch (e.CollectionChangedType)
      {
        case XPCollectionChangedType.AfterAdd:
          // The index comes from e.NewIndex, so bound views insert at the matching position.
          RaiseCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, e.ChangedObject, e.NewIndex));
          break;
        case XPCollectionChangedType.AfterRemove:
          // Passed without an index, so listeners must locate the removed item themselves.
          RaiseCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, e.ChangedObject));
          break;
      }
    }

    protected override void InvokeListChanged(ListChangedType listChanged, int index)
    {
      base.InvokeListChanged(listChanged, index);

      // A reset from the binding list (reload, refilter, resort) is forwarded as a collection
      // Reset; other list change types are left to the add/remove path above.
      if (listChanged == ListChangedType.Reset)
        RaiseCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    /// <summary>
    /// Raises the <see cref="E:CollectionChanged"/> event with the provided arguments.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
    protected void RaiseCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Copies the delegate before invoking, so a handler removed on another thread does not cause
      // a null call.
      collectionChanged?.Invoke(sender, e);
    }
    #endregion
  }

}
