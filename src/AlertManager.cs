using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using Views;

public sealed class AlertManager : DataSourceBase
{
    /// <summary>
    /// Both collections load on first use; the active list is built on top of the full list.
    /// </summary>
    private readonly DeferredValue<IObjectCollection<AlertObject>> _alertObjects;
    private readonly DeferredValue<FilteredBindingList<AlertObject>> _activeAlertObjects;

    public AlertManager(IDataSession dataSession, bool isReadOnly) : base(dataSession,
        isReadOnly)
    {
        _alertObjects = CreateAlertObjects(dataSession);
        // This call loads the full alert collection at once, because the filtered list needs its
        // source.
        _activeAlertObjects = CreateActiveAlertObjects(GetAlertObjects());
        SubscribeReload(Views.MessageType.ReloadAlerts);
    }

    private static ObjectFactory<AlertObject> CreateNewInstance()
    {
        return new ObjectFactory<AlertObject>((unitOfWork, values) => new AlertObject(unitOfWork));
    }

    private DeferredValue<IObjectCollection<AlertObject>> CreateAlertObjects(IDataSession dataSession)
    {
        var returnValue = new DeferredValue<IObjectCollection<AlertObject>>(() =>
        {
            var alertObjects = dataSession.GetCollection<AlertObject>();
            // Registers the factory that makes new AlertObject instances when the collection adds
            // items.
            alertObjects.RegisterCollection(typeof(AlertObject), CreateNewInstance());
            this.WatchCollection<AlertObject>(alertObjects, new[] { Views.MessageType.ReloadAlerts });
            return alertObjects;
        });

        return returnValue;
    }

    private static DeferredValue<FilteredBindingList<AlertObject>> CreateActiveAlertObjects(
        IObjectCollection<AlertObject> alertObjects)
    {
        // Shows only the alerts whose IsActive is true.
        var returnValue = new DeferredValue<FilteredBindingList<AlertObject>>(() =>
            new FilteredBindingList<AlertObject>(alert => alert.IsActive, alertObjects.DatabaseModelObjectCollection));
        
        return returnValue;
    }

    public IObjectCollection<AlertObject> GetAlertObjects()
    {
        return _alertObjects.Value;
    }

    public ReadOnlyCustomBindingList<AlertObject> ActiveAlertObjects
    {
        get
        {
            var value = _activeAlertObjects;
            var returnValue = value.Value.GetFilteredView();

            return returnValue;
        }
    }

    public IObjectSet<AlertObject> GetAlertCollection()
    {
        var dataSession = GetDataSession();
        var returnValue = dataSession.CreateQuery<AlertObject>(GetAlertObjects());

        return returnValue;
    }
    
    public IReadOnlyModelCollection<AlertObject, AlertObject> GetAlertRelation(AlertObject alertObject)
    {
        var dataSession = GetDataSession();
        var alertObjects = GetAlertObjects();
        var returnValue = dataSession.GetChildCollection<AlertObject, AlertObject>(alertObjects, alertObject);

        return returnValue;
    }

    public IModelSource<AlertObject, AlertObject> GetAlertChain(AlertObject alertObject)
    {
        var dataSession = GetDataSession();
        var alertObjects = GetAlertObjects();
        var returnValue = dataSession.GetChildSource<AlertObject, AlertObject>(alertObjects, alertObject);

        return returnValue;
    }

    public static ModelChangeLogger<AlertObject> CreateAlertSource(UserObject userObject, IObjectEvents<AlertObject> objectEvents)
    {
        return new ModelChangeLogger<AlertObject>(userObject, false, ResourceStrings.Lookup(-467427442), objectEvents);
    }

    /// <summary>
    /// A user is added only to an inactive alert; otherwise nothing happens.
    /// </summary>
    public void AddUser(AlertObject alertObject, UserObject userObject)
    {
        if (alertObject.IsActive == false)
        {
            alertObject.UserObjects.Add(userObject);

            alertObject.OnIsActiveChanged();
        }
    }

    /// <summary>
    /// A user is removed only from an active alert; otherwise nothing happens.
    /// </summary>
    public void RemoveUser(AlertObject alertObject, UserObject userObject)
    {
        if (alertObject.IsActive == true)
        {
            alertObject.UserObjects.Remove(userObject);

            alertObject.OnIsActiveChanged();
        }
    }

    public static IEnumerable<AlertObject> QueryAlerts(UnitOfWork uow, bool inTransaction, string name)
    {
        var xpoQuery = new XPQuery<AlertObject>(uow, inTransaction);
        // Matches on exact name, oldest first, so TryGetFirstAlert returns the earliest one
        // created.
        var returnValue = xpoQuery
            .Where(alert => alert.Name == name)
            .OrderBy(alert => alert.CreatedAt);
        return returnValue;
    }

    public static bool TryGetFirstAlert(UnitOfWork uow, bool inTransaction, string name, out AlertObject current)
    {
        current = QueryAlerts(uow, inTransaction, name).FirstOrDefault();
        return current != null;
    }

    public static bool HasAlert(UnitOfWork uow, bool inTransaction, string name)
    {
        AlertObject alertObject;
        var returnValue = TryGetFirstAlert(uow, inTransaction, name, out alertObject);

        return returnValue;
    }

    /// <summary>
    /// Refreshes only if the collection was ever loaded, so a reset never forces a load; the reload
    /// event is always raised.
    /// </summary>
    public override void Refresh()
    {
        if (_alertObjects.IsValueCreated() == true)
        {
            _alertObjects.Value.Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
