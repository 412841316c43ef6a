/*
 * Provides lazily loaded, per-user views of one concrete income type, plus helpers that link an
 * income to open trades through assigned quantity records. The constructor only wraps three
 * queries in deferred values: all incomes of the user and concrete type, pending incomes and
 * settled incomes. None of these queries runs until it is first read. Refresh reloads only the
 * collections already created. The store, child collection and lookup accessors all build on the
 * root collection. SyncAssignedQuantities reconciles existing assignments with a supplied list,
 * while AllocateQuantity spreads an income's quantity over the user's open trades for its ticker,
 * in query order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Presenter.Income.Common;

public partial class IncomeCollection<TDataType, TIncomeType> : DataSourceBase where TDataType : TIncomeType
                                                                  where TIncomeType : IncomeBaseObject
{
    private readonly PropertyChangedLinks m_PropertyChangedLinks = new PropertyChangedLinks(p => throw new NotSupportedException());
    private readonly Func<UnitOfWork, TDataType> m_FunctCreateUser;
    private readonly DeferredValue<IObjectCollection<TIncomeType>> m_RootData;

    private DeferredValue<UnitOfWorkObjectList<TIncomeType>> m_AvailableIncomes;
    private DeferredValue<UnitOfWorkObjectList<TIncomeType>> m_AssignedIncomeTransactives;

    private readonly UserObject m_UserObject;

    /// <summary>
    /// The user and the factory are stored before the deferred collections are built; the root
    /// collection's instance creator reads m_FunctCreateUser only when a new item is created. The
    /// instance also subscribes to the ReloadIncomes message.
    /// </summary>
    public IncomeCollection(IDataSession unitOfWork, bool isNewDataMode, UserObject userObject, Func<UnitOfWork, TDataType> createNew) : base(unitOfWork, isNewDataMode)
    {
        m_UserObject = userObject;
        m_FunctCreateUser = createNew;
        m_RootData = CreateRootDataCollection(unitOfWork, userObject);
        InitializeLazyLoadFields(unitOfWork, userObject);
        SubscribeReload(Views.MessageType.ReloadIncomes);
    }

    /// <summary>
    /// The criteria keeps rows owned by this user that are also of the concrete TDataType.
    /// Registering the factory under typeof(TDataType) gives new items created through the
    /// collection the user, resolved in the creating session.
    /// </summary>
    private DeferredValue<IObjectCollection<TIncomeType>> CreateRootDataCollection(IDataSession unitOfWork, UserObject userObject) => new DeferredValue<IObjectCollection<TIncomeType>>(() =>
    {
        var criteriaOperatorFactory = new Func<UnitOfWork, CriteriaOperator>(session =>
        {
            var qeueryable = new XPQuery<TIncomeType>(session);

            // The user object belongs to another session, so it is re-fetched in the query's
            // session before it is compared.
            return qeueryable.TransformExpression(r => r.UserObject == DataSourceBase.GetObjectInSession(session, userObject) && r is TDataType);
        });
        var instanceCreator = new Func<UnitOfWork, object[], TIncomeType>((session, objects) =>
        {
            var createdInstance = (TIncomeType)m_FunctCreateUser(session);
            createdInstance.UserObject = DataSourceBase.GetObjectInSession(session, userObject);
            return createdInstance;
        });

        var collection = unitOfWork.GetCollection<TIncomeType>(criteriaOperatorFactory);
        collection.RegisterCollection(typeof(TDataType), new ObjectFactory<TIncomeType>(instanceCreator));
        return collection;
    });

    /// <summary>
    /// Creates one assignment per entry, even for zero quantities or open trades that already have
    /// an assignment; nothing is committed here.
    /// </summary>
    public static void CreateAssignedQuantities(UnitOfWork unitOfWork, TIncomeType incomeBaseObject, IEnumerable<AssignedIncomeQuantityModel> openTrades)
    {
        foreach (var openTradeBaseObject in openTrades)
        {
            var assignedIncomeQuantityObject = new AssignedIncomeQuantityObject(unitOfWork);

            assignedIncomeQuantityObject.IncomeBaseObject = incomeBaseObject;
            assignedIncomeQuantityObject.OpenTradeBaseObject = openTradeBaseObject.OpenTradeBaseObject;
            assignedIncomeQuantityObject.Quantity = openTradeBaseObject.Quantity;
        }
    }

    public static void SyncAssignedQuantities(UnitOfWork unitOfWork, TIncomeType incomeBaseObject, IEnumerable<AssignedIncomeQuantityModel> openTrades)
    {
        // Keyed by open trade ID. Add throws if the income already holds two assignments for the
        // same open trade.
        var assignedOpenTransactives = new Dictionary<TypeSafeObjectID<OpenTradeBaseObject>, AssignedIncomeQuantityObject>();

        foreach (var assignedOpenTradeTransactive in incomeBaseObject.AssignedIncomeQuantityObjects)
        {
            var assignedOpenTransactiveID = assignedOpenTradeTransactive.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID;
            
            assignedOpenTransactives.Add(assignedOpenTransactiveID, assignedOpenTradeTransactive);
        }

        foreach (var openTradeBaseObject in openTrades)
        {
            var openTradeBaseObjectTypeSafeID = openTradeBaseObject.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID;

            // Worked cases: if an assignment exists with quantity 5, an incoming 3 sets it to 3
            // and an incoming 0 deletes it. If none exists, an incoming 0 is skipped and an
            // incoming 4 creates one. Assignments whose open trade is absent from the list are
            // left untouched.
            if (!assignedOpenTransactives.TryGetValue(openTradeBaseObjectTypeSafeID, out var assignedOpenTransactive))
            {
                if (openTradeBaseObject.Quantity <= 0)
                    continue;

                assignedOpenTransactive = new AssignedIncomeQuantityObject(unitOfWork)
                {
                    IncomeBaseObject = incomeBaseObject,
                    OpenTradeBaseObject = openTradeBaseObject.OpenTradeBaseObject,
                    Quantity = openTradeBaseObject.Quantity
                };
            }
            else if (openTradeBaseObject.Quantity > 0)
                assignedOpenTransactive.Quantity = openTradeBaseObject.Quantity;
            else
                assignedOpenTransactive.Delete();
        }
    }

    private void InitializeLazyLoadFields(IDataSession unitOfWork, UserObject userObject)
    {
        m_AvailableIncomes = CreateAssignedUnassignedOpenTransactiveCollection(unitOfWork, userObject, true);
        m_AssignedIncomeTransactives = CreateAssignedUnassignedOpenTransactiveCollection(unitOfWork, userObject, false);
    }

    /// <summary>
    /// isPending true backs GetPendingIncomes and false backs GetSettledIncomes. Each list gets its
    /// own new unit of work from CreateUnitOfWork.
    /// </summary>
    private static DeferredValue<UnitOfWorkObjectList<TIncomeType>> CreateAssignedUnassignedOpenTransactiveCollection(IDataSession unitOfWork, UserObject userObject, bool isPending) => new DeferredValue<UnitOfWorkObjectList<TIncomeType>>(() =>
    {
        var query = new Func<UnitOfWork, XPQuery<TIncomeType>, IQueryable<TIncomeType>>((session, queryable) => queryable.Where(r => r.UserObject == DataSourceBase.GetObjectInSession(session, userObject) && r.IsPending == isPending && r is TIncomeType));
        var collection = new UnitOfWorkObjectList<TIncomeType>(unitOfWork.CreateUnitOfWork(), new SessionQueryCache<TIncomeType>(query));

        // Loads the rows when the deferred value is first read, so the first binding list already
        // holds data.
        collection.ForceReload();

        return collection;
    });

    private static void ConfigureChangeTracking(ChangeArgs<TIncomeType> changeArgs)
    {
        // Reload when the income is settled and its pending flag did not change, or when it just
        // became pending while it still has a settled open share trade.
        changeArgs.AddReloadRule(r => !(r.IsPending || r.HasIsPendingChanged) || (r.IsPending && r.HasIsPendingChanged && r.OpenShareTradeObjects.Any(s => !s.IsPending)));
        changeArgs.AddReloadRule(r => !r.IsPending && r.OpenShareTradeObjects.Any(s => !s.IsPending));
        changeArgs.AddReloadRule(r => r.HasIsPendingChanged && r.OpenShareTradeObjects.Any(s => !s.IsPending));
    }

    protected UserObject GetUser() => m_UserObject;

    public IObjectCollection<TIncomeType> Incomes() => m_RootData.Value;

    /// <summary>
    /// Pending incomes come from m_AvailableIncomes and settled ones from
    /// m_AssignedIncomeTransactives, despite the field names.
    /// </summary>
    public ReadOnlyCustomBindingList<TIncomeType> GetPendingIncomes() => m_AvailableIncomes.Value.GetReadOnlyBindingList();
    public ReadOnlyCustomBindingList<TIncomeType> GetSettledIncomes() => m_AssignedIncomeTransactives.Value.GetReadOnlyBindingList();

    public IObjectSet<TIncomeType> CreateIncomeStore() => GetDataSession().CreateQuery(Incomes());
    public IReadOnlyModelCollection<TIncomeType, TIncomeType> GetIncomeByKey(TIncomeType objectToFind) => GetDataSession().GetChildCollection(Incomes(), objectToFind);

    public IModelSource<TIncomeType, TIncomeType> GetIncomeLookup(TIncomeType objectToCopy) => GetDataSession().GetChildSource(Incomes(), objectToCopy);
    
    /// <summary>
    /// Passes the stored user, so results are limited to that user's incomes.
    /// </summary>
    public IEnumerable<TIncomeType> FilterIncomes(bool isDataRoot, IDateRange periodObject) => FindIntersectingObjects(isDataRoot, GetUser(), periodObject);

    /// <summary>
    /// Fills open trades in the order the query returns them, giving each the smaller of the
    /// remaining quantity and its unsold quantity. Example: an income of 150 with trades holding
    /// 100 and 80 unsold yields assignments of 100 and 50, and the loop stops at the next trade.
    /// </summary>
    protected void AllocateQuantity(IncomeBaseObject incomeBaseObject)
    {
        OpenTradeBaseObject lastOpenTradeBaseObject = null;
        var incomeQuanaityToAssign = incomeBaseObject.Quantity;

        foreach (var openTradeBaseObject in OpenTradeQueries.GetOpenTradesForTicker(false, GetUser(), incomeBaseObject.StockTickerObject, incomeBaseObject.ExIncomeDate, false))
        {
            lastOpenTradeBaseObject = openTradeBaseObject;

            // The check runs at the top of the next iteration, so a trade is fetched before the
            // loop ends once the quantity is used up.
            if (incomeQuanaityToAssign <= 0)
                break;

            // Each assignment is built in a fresh unit of work from the data session; nothing is
            // committed here.
            var assignedIncome = new AssignedIncomeQuantityObject(GetDataSession().CreateUnitOfWork()) { Quantity = Math.Min(incomeQuanaityToAssign, lastOpenTradeBaseObject.CurrentOpenTradeQuantityObject.QuantityUnsold), OpenTradeBaseObject = lastOpenTradeBaseObject, IncomeBaseObject = incomeBaseObject };
            incomeQuanaityToAssign -= assignedIncome.Quantity;
        }
    }

    public override void Refresh()
    {
        // IsValueCreated keeps Refresh from forcing a first query on collections nobody has read
        // yet.
        if (m_RootData.IsValueCreated())
            Incomes().Refresh();

        if (m_AssignedIncomeTransactives.IsValueCreated())
            m_AssignedIncomeTransactives.Value.Refresh();

        if (m_AvailableIncomes.IsValueCreated())
            m_AvailableIncomes.Value.Refresh();

        // Raised even when no collection has been created.
        RaiseRefreshed(this, EventArgs.Empty);
    }
}
