/*
 * Base for view models that hold a dispatcher, a data source and a typed user object id, and that
 * pass the data feed engine on to ContextBase. Derived classes reach the three stored values only
 * through the protected getters.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System.Windows.Threading;

public abstract class DispatcherViewModelBase : ContextBase
{
  private readonly Dispatcher dispatcher;
  private readonly DataSource viewContext;
  private readonly TypeSafeObjectID<UserObject> objectId;

  protected DispatcherViewModelBase(Dispatcher dispatcher, DataSource viewContext, TypeSafeObjectID<UserObject> objectId, IDataFeedEngine dataFeedEngine)
        : base(dataFeedEngine)
  {
    this.dispatcher = dispatcher;
    this.viewContext = viewContext;
    this.objectId = objectId;
  }

  protected Dispatcher GetDispatcher()
  {
    return this.dispatcher;
  }

  protected DataSource GetViewContext()
  {
    return this.viewContext;
  }

  protected TypeSafeObjectID<UserObject> GetObjectId()
  {
    return this.objectId;
  }
}
