/*
 * Gives lazy access to the brokerage formula collection of a data session, along with queries,
 * child collections and change loggers built over it. The collection is loaded on the first
 * GetBrokerageFormulas call. At that point a factory is registered for the formula type and the
 * collection is watched for the reload message, to which the constructor also subscribes. Refresh
 * reloads the collection only if it has already been loaded, then raises Refreshed in every case.
 * Static helpers query formulas by name through XPO, oldest first.
 */
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel;
using Views;

public sealed class BrokerageFormulaCache : DataSourceBase
{
	#region Private Variables
	private readonly DeferredValue<IObjectCollection<BrokerageFormulaObject>> lazyBrokerageFormulas;
	#endregion // Private Variables

	#region Constructor
	public BrokerageFormulaCache(IDataSession dataSession, Boolean reload)
		: base(dataSession, reload)
	{
		// Building the deferred value fetches nothing; the database is first hit when Value is
		// read.
		lazyBrokerageFormulas = CreateLazyBrokerageFormulas(dataSession);
		SubscribeReload(Views.MessageType.ReloadBrokerageFormulas);
	}
	#endregion // Constructor

	#region Accessors
	private static ObjectFactory<BrokerageFormulaObject> CreateFormulaFactory()
	{
		// The factory ignores its arguments and creates an empty formula bound to the given unit
		// of work.
		return (unitOfWork, arguments) => new BrokerageFormulaObject(unitOfWork);
	}

	private DeferredValue<IObjectCollection<BrokerageFormulaObject>> CreateLazyBrokerageFormulas(IDataSession dataSession)
	{
		// The lambda uses the dataSession argument captured here, not GetDataSession().
		return new DeferredValue<IObjectCollection<BrokerageFormulaObject>>(() =>
		{
			IObjectCollection<BrokerageFormulaObject> collection = dataSession.GetCollection<BrokerageFormulaObject>();
			collection.RegisterCollection(typeof(BrokerageFormulaObject), CreateFormulaFactory());
			// Because this runs inside the deferred lambda, registration and watching happen once,
			// on the first load.
			WatchCollection<BrokerageFormulaObject>(collection, new[] { Views.MessageType.ReloadBrokerageFormulas });
			return collection;
		});
	}

	public IObjectCollection<BrokerageFormulaObject> GetBrokerageFormulas()
	{
		return lazyBrokerageFormulas.Value;
	}
	#endregion //Accessors

	#region Queries
	/// <summary>
	/// This method, SelectFormulaState and TransformFormula all call GetBrokerageFormulas, so each
	/// of them forces the collection to load.
	/// </summary>
	public IObjectSet<BrokerageFormulaObject> GetFormulaQuery()
	{
		return GetDataSession().CreateQuery<BrokerageFormulaObject>(GetBrokerageFormulas());
	}

	public IReadOnlyModelCollection<BrokerageFormulaObject, BrokerageFormulaObject> SelectFormulaState(BrokerageFormulaObject formula)
	{
		return GetDataSession().GetChildCollection<BrokerageFormulaObject, BrokerageFormulaObject>(GetBrokerageFormulas(), formula);
	}

	public IModelSource<BrokerageFormulaObject, BrokerageFormulaObject> TransformFormula(BrokerageFormulaObject formula)
	{
		return GetDataSession().GetChildSource<BrokerageFormulaObject, BrokerageFormulaObject>(GetBrokerageFormulas(), formula);
	}

	public static ModelChangeLogger<BrokerageFormulaObject> CreateFormulaEntry(UserObject userObject, IObjectEvents<BrokerageFormulaObject> objectEvents)
	{
		// The flag is always true here, and the label comes from a resource string.
		return new ModelChangeLogger<BrokerageFormulaObject>(userObject, true, ResourceStrings.Lookup(-467427572), objectEvents);
	}

	public static ModelChangeLogger<BrokerageFormulaObject> CreateFormulaEntry(
		UserObject userObject,
		IObjectEvents<BrokerageFormulaObject> objectEvents,
		BrokerageFormulaObject formula,
		IObjectCollection<TradeExpenseFormulaObject> tradeExpenseFormulas
		)
	{
		ModelChangeLogger<BrokerageFormulaObject> logger = CreateFormulaEntry(userObject, objectEvents);
		// Adds the trade expense formula association on top of the basic logger from the overload
		// above.
		logger.AddAssociation<TradeExpenseFormulaObject>(formula, ResourceStrings.Lookup(-467427564), ResourceStrings.Lookup(-467427533), tradeExpenseFormulas);
		return logger;
	}

	public static IEnumerable<BrokerageFormulaObject> QueryFormulasByNameOrdered(UnitOfWork unitOfWork, bool inTransaction, String name)
	{
		// The query is deferred and runs only when it is enumerated; rows with equal names are
		// ordered by CreatedAt.
		return (
			from formula in new XPQuery<BrokerageFormulaObject>(unitOfWork, inTransaction)
			where formula.Name == name
			orderby formula.CreatedAt
			select formula
			);
	}

	public static bool TryGetFormulaByName(UnitOfWork unitOfWork, bool inTransaction, string name, out BrokerageFormulaObject brokerageFormulaObject)
	{
		var brokerageFormulaObjects = QueryFormulasByNameOrdered(unitOfWork, inTransaction, name);
		// If several formulas share the name, the one with the earliest CreatedAt is returned; if
		// none match, the out value is null and the method returns false.
		brokerageFormulaObject = brokerageFormulaObjects.FirstOrDefault();
		return brokerageFormulaObject != null;
	}

	public static Boolean ExistsFormulaByName(UnitOfWork unitOfWork, bool inTransaction, String name)
	{
		BrokerageFormulaObject brokerageFormulaObject;
		return TryGetFormulaByName(unitOfWork, inTransaction, name, out brokerageFormulaObject);
	}
	#endregion // Queries

	#region Reload
	public override void Refresh()
	{
		// Checking IsValueCreated avoids forcing a load just to refresh it.
		if (lazyBrokerageFormulas.IsValueCreated())
			GetBrokerageFormulas().Refresh();
		RaiseRefreshed(this, EventArgs.Empty);
	}
	#endregion // Reload
}
