/*
 * Exposes the include entries of one formula as a data source that loads on first use. The first
 * call to GetObjects builds the collection: it queries IncludeObject rows whose formula matches
 * the given formula, registers a factory for new rows and sorts them ascending by a property name
 * from ResourceStrings. CreateQuery, FindItem, MatchItem and IncludeObjects all go through
 * GetObjects, so any of them triggers the load. Refresh reloads the collection only if it already
 * exists and raises Refreshed either way.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel.Formula;

public sealed class IncludeObjectList : DataSourceBase
{
    private readonly DeferredValue<IObjectCollection<IncludeObject>> includeObjectModifier;

    public IncludeObjectList(IDataSession dataSession, bool isAdmin, FormulaObject formulaObject) : base(dataSession, isAdmin)
    {
        includeObjectModifier = GetIncludeObjectModifierFor(dataSession, formulaObject);
    }

    /// <summary>
    /// Each new row gets the formula fetched into that row's own unit of work, and an Order value
    /// from DisplayOrderHelper.GetNextOrder over the current list.
    /// </summary>
    private static ObjectListFactory<IncludeObject> GetIncludeObjectCreateFuncFor(FormulaObject formulaObject)
    {
        return new ObjectListFactory<IncludeObject>((unitOfWork, list, objects) => new IncludeObject(unitOfWork)
        {
            FormulaObject = GetObjectInSession(unitOfWork, formulaObject),
            Order         = DisplayOrderHelper.GetNextOrder(list)
        });
    }

    private DeferredValue<IObjectCollection<IncludeObject>> GetIncludeObjectModifierFor(IDataSession dataSession, FormulaObject formulaObjectIn)
    {
        return new DeferredValue<IObjectCollection<IncludeObject>>(() =>
        {
            // The filter compares against the formula as fetched into the query's own unit of
            // work, not against formulaObjectIn directly.
            var modifier = dataSession.GetCollection<IncludeObject>(unitOfWork => new XPQuery<IncludeObject>(unitOfWork).TransformExpression(io => io.FormulaObject == GetObjectInSession(unitOfWork, formulaObjectIn)));
            modifier.RegisterCollection(typeof(IncludeObject), GetIncludeObjectCreateFuncFor(formulaObjectIn));
            modifier.Sort(ResourceStrings.Lookup(-467430495), ListSortDirection.Ascending);

            return modifier;
        });
    }

    public ReadOnlyCustomBindingList<IncludeObject> IncludeObjects => GetObjects().DatabaseModelObjectCollection;

    public IObjectCollection<IncludeObject> GetObjects() => includeObjectModifier.Value;

    /// <summary>
    /// Calling GetObjects here creates the collection if it has not been built yet.
    /// </summary>
    public IObjectSet<IncludeObject> CreateQuery()
    {
        var dataSession = GetDataSession();
        return dataSession.CreateQuery<IncludeObject>(GetObjects());
    }

    public IModelSource<IncludeObject, IncludeObject> FindItem(IncludeObject databaseModelObject)
    {
        var dataSession = GetDataSession();
        return dataSession.GetChildSource<IncludeObject, IncludeObject>(GetObjects(), databaseModelObject);
    }

    public IReadOnlyModelCollection<IncludeObject, IncludeObject> MatchItem(IncludeObject databaseModelObject)
    {
        var dataSession = GetDataSession();
        return dataSession.GetChildCollection<IncludeObject, IncludeObject>(GetObjects(), databaseModelObject);
    }

    public override void Refresh()
    {
        // When nothing has been loaded yet, Refresh does not force the query, but listeners are
        // still notified.
        if (includeObjectModifier.IsValueCreated())
        {
            GetObjects().Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
