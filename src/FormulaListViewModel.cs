using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.Collection;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula.Parameter;

/// <summary>
/// View model for the formula list; the store and its grouped view are both created lazily, on
/// first access.
/// </summary>
public sealed class FormulaListViewModel : DataSourceBase {
    private readonly DeferredValue<IObjectCollection<FormulaObject>> _formulaStore;
    private readonly DeferredValue<SynchronizedGroupedObjectsView<BaseDomainEntry, FormulaObject>> _groupedFormulas;

    public FormulaListViewModel(IDataSession dataSession, bool autoRefresh) : base(dataSession, autoRefresh) {
        // The grouped view reads from the store, so the store's deferred value has to exist before
        // the grouped one is built.
        _formulaStore = CreateFormulaStore(dataSession);
        _groupedFormulas = CreateGroupedFormulas(_formulaStore);
        SubscribeReload(Views.MessageType.ReloadFormulas);
    }

    /// <summary>
    /// The arguments are ignored; every call yields a fresh formula bound to the given unit of
    /// work.
    /// </summary>
    private FormulaObject CreateFormula(UnitOfWork unitOfWork, object[] arguments) {
        return new FormulaObject(unitOfWork);
    }

    private DeferredValue<IObjectCollection<FormulaObject>> CreateFormulaStore(IDataSession dataSession) {
        // Registration of the factory and of the reload topic happens inside the deferred factory,
        // so it runs at most once, on first access to the store.
        return new DeferredValue<IObjectCollection<FormulaObject>>(() => {
            var formulas = dataSession.GetCollection<FormulaObject>();
            formulas.RegisterCollection(typeof(FormulaObject), new ObjectFactory<FormulaObject>(CreateFormula));
            WatchCollection(formulas, new[] {Views.MessageType.ReloadFormulas});
            return formulas;
        });
    }

    /// <summary>
    /// Forcing the grouped view also forces the store; formulas are keyed by their domain entry.
    /// </summary>
    private static DeferredValue<SynchronizedGroupedObjectsView<BaseDomainEntry, FormulaObject>> CreateGroupedFormulas(DeferredValue<IObjectCollection<FormulaObject>> formulaStore) {
        return new DeferredValue<SynchronizedGroupedObjectsView<BaseDomainEntry, FormulaObject>>(
            () => new SynchronizedGroupedObjectsView<BaseDomainEntry, FormulaObject>(formula => formula.BaseDomainEntry, formulaStore.Value.DatabaseModelObjectCollection));
    }

    public IObjectCollection<FormulaObject> GetFormulaStore() {
        return _formulaStore.Value;
    }

    public SynchronizedGroupedObjectsView<BaseDomainEntry, FormulaObject> GetGroupedFormulas() {
        return _groupedFormulas.Value;
    }

    /// <summary>
    /// An unknown group gets a new, empty and unshared collection rather than null, so nothing
    /// added to it is seen by the grouped view.
    /// </summary>
    public ObservableReadOnlyCollection<FormulaObject> GetFormulasForGroup(BaseDomainEntry group) {
        if (GetGroupedFormulas().ObjectsByGroup.TryGetValue(group, out ObservableReadOnlyCollection<FormulaObject> formulas)) {
            return formulas;
        }

        return new ObservableReadOnlyCollection<FormulaObject>(new ObservableRangeCollection<FormulaObject>());
    }

    public IObjectSet<FormulaObject> GetFormulaQuery() {
        return GetDataSession().CreateQuery<FormulaObject>(GetFormulaStore());
    }

    public IReadOnlyModelCollection<FormulaObject, FormulaObject> GetFormulaAssociation(FormulaObject formula) {
        return GetDataSession().GetChildCollection<FormulaObject, FormulaObject>(GetFormulaStore(), formula);
    }

    public IModelSource<FormulaObject, FormulaObject> GetFormulaLink(FormulaObject formula) {
        return GetDataSession().GetChildSource<FormulaObject, FormulaObject>(GetFormulaStore(), formula);
    }

    public static ModelChangeLogger<FormulaObject> CreateFormulaForUser(UserObject user, IObjectEvents<FormulaObject> events) {
        return new ModelChangeLogger<FormulaObject>(user, true, ResourceStrings.Lookup(-467431004), events);
    }

    public static ModelChangeLogger<FormulaObject> CreateFormulaForUser(UserObject user, IObjectEvents<FormulaObject> events, FormulaObject formula, IObjectCollection<IncludeObject> includeObjects, IObjectCollection<ParameterBaseObject> parameterBaseObjects) {
        var logger = CreateFormulaForUser(user, events);
        logger.AddAssociation<IncludeObject>(formula, ResourceStrings.Lookup(-467430986), ResourceStrings.Lookup(-467431103), includeObjects);
        logger.AddAssociation<ParameterBaseObject>(formula, ResourceStrings.Lookup(-467431085), ResourceStrings.Lookup(-467431072), parameterBaseObjects);
        return logger;
    }

    public ICollection GetFormulasByKeys(IEnumerable<int> keys) {
        // The class info and the objects come from two separate units of work.
        var classInfo = GetDataSession().CreateUnitOfWork().GetClassInfo<FormulaObject>();
        return GetDataSession().CreateUnitOfWork().GetObjectsByKey(classInfo, keys.ToArray(), false);
    }

    /// <summary>
    /// Matches on exact name; the query is deferred and sorted by creation time, so the earliest
    /// created formula comes first.
    /// </summary>
    public static IEnumerable<FormulaObject> QueryFormulasByName(UnitOfWork unitOfWork, bool inTransaction, string name) {
        var xpQuery = new XPQuery<FormulaObject>(unitOfWork, inTransaction);
        var iQueryable = xpQuery.Where(formulaObject => formulaObject.Name == name);
        var array = iQueryable.OrderBy(formulaObject => formulaObject.CreatedAt);
        return array;
    }

    /// <summary>
    /// With duplicate names this yields the oldest match; false and a null out value when none
    /// match.
    /// </summary>
    public static bool TryGetFormulaByName(UnitOfWork unitOfWork, bool inTransaction, string name, out FormulaObject formulaObject) {
        formulaObject = QueryFormulasByName(unitOfWork, inTransaction, name).FirstOrDefault();
        return formulaObject != null;
    }

    public static bool HasFormulaWithName(UnitOfWork unitOfWork, bool inTransaction, string name) {
        return TryGetFormulaByName(unitOfWork, inTransaction, name, out _);
    }

    /// <summary>
    /// Include and parameter objects are copied one by one onto the copy, not shared with the
    /// sample.
    /// </summary>
    public static FormulaObject CopyFormula(IObjectCollection<FormulaObject> formulaObjects, FormulaObject sample) {
        var copy = sample.CreateFormulaObjectCopy();
        foreach (var includeObject in sample.IncludeObjects) {
            var includeObjectCopy = includeObject.CreateIncludeObjectCopy();
            copy.IncludeObjects.Add(includeObjectCopy);
        }

        foreach (var parameterBaseObject in sample.ParameterBaseObjects) {
            var parameterObject = parameterBaseObject.CreateParameterObjectCopy();
            copy.ParameterBaseObjects.Add(parameterObject);
        }

        // The copy is added to the given collection before it is returned.
        formulaObjects.Add(copy);
        return copy;
    }

    public override void Refresh() {
        // Refreshing only an already loaded store avoids forcing a load merely to refresh it;
        // listeners are notified either way.
        if (_formulaStore.IsValueCreated()) {
            GetFormulaStore().Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
