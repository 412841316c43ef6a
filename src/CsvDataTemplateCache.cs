using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.Xpo;

using AutoMapper;
using FluentValidation;

using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ImportTransaction;

/// <summary>
/// Caches the current user's CSV import templates and reloads them when the ReloadCsvDataTemplates
/// trigger fires.
/// </summary>
public sealed class CsvDataTemplateCache : DataSourceBase
{
    private readonly DeferredValue<IObjectCollection<CsvDataTemplateObject>> csvDataTemplateObjectCollection;

    public CsvDataTemplateCache(IDataSession sessionContext, bool isSessionContextOwner) : base(sessionContext, isSessionContextOwner)
    {
        // The collection is deferred, so constructing the cache never queries the session; the
        // first GetTemplateCache call does.
        csvDataTemplateObjectCollection = CreateCsvDataTemplateObjectCollection();
        SubscribeReload(Views.MessageType.ReloadCsvDataTemplates);
    }

    private DeferredValue<IObjectCollection<CsvDataTemplateObject>> CreateCsvDataTemplateObjectCollection()
    {
        return new DeferredValue<IObjectCollection<CsvDataTemplateObject>>(() =>
        {
            var returnValue = GetDataSession().GetCollection<CsvDataTemplateObject>();
            returnValue.RegisterCollection(typeof(CsvDataTemplateObject), new ObjectFactory<CsvDataTemplateObject>((uow, args) => new CsvDataTemplateObject(uow)));
            // Reload events are registered inside the factory, so they attach only once the
            // collection exists.
            WatchCollection(returnValue, new[] { Views.MessageType.ReloadCsvDataTemplates });
            return returnValue;

        });
    }

    public IObjectCollection<CsvDataTemplateObject> GetTemplateCache()
    {
        return csvDataTemplateObjectCollection.Value;
    }

    public IObjectSet<CsvDataTemplateObject> GetTemplateCollection()
    {
        // Each call builds a new query over the shared cached collection rather than a separate
        // copy.
        return GetDataSession().CreateQuery<CsvDataTemplateObject>(GetTemplateCache());
    }

    public IReadOnlyModelCollection<CsvDataTemplateObject, CsvDataTemplateObject> CreateTemplateUpdate(CsvDataTemplateObject csvDataTemplateObject)
    {
        return GetDataSession().GetChildCollection<CsvDataTemplateObject, CsvDataTemplateObject>(GetTemplateCache(), csvDataTemplateObject);
    }

    public IModelSource<CsvDataTemplateObject, CsvDataTemplateObject> CreateTemplateRemoval(CsvDataTemplateObject csvDataTemplateObject)
    {
        return GetDataSession().GetChildSource<CsvDataTemplateObject, CsvDataTemplateObject>(GetTemplateCache(), csvDataTemplateObject);
    }
    public static ModelChangeLogger<CsvDataTemplateObject> CreateImportTemplate(UserObject userObject, IObjectEvents<CsvDataTemplateObject> objectEvents)
    {
        return new ModelChangeLogger<CsvDataTemplateObject>(userObject, true, ResourceStrings.Lookup(-467430862), objectEvents);
    }
    public static ModelChangeLogger<CsvDataTemplateObject> CreateImportTemplate(UserObject userObject, IObjectEvents<CsvDataTemplateObject> objectEvents, CsvDataTemplateObject csvDataTemplateObject, IObjectCollection<CsvDataColumnObject> csvDataColumnObjectCollection)
    {
        var returnValue = CreateImportTemplate(userObject, objectEvents);
        returnValue.AddAssociation<CsvDataColumnObject>(csvDataTemplateObject, ResourceStrings.Lookup(-467430460), ResourceStrings.Lookup(-467430862), csvDataColumnObjectCollection);
        return returnValue;
    }
    /// <summary>
    /// Name matching is exact, and duplicates are allowed; ordering by CreatedAt puts the oldest
    /// template first.
    /// </summary>
    public static IEnumerable<CsvDataTemplateObject> FindTemplatesByName(DevExpress.Xpo.UnitOfWork uow, bool inTransaction, string name)
    {
        // With inTransaction true, the query also sees objects changed but not yet committed in
        // this unit of work.
        var returnValue = new XPQuery<CsvDataTemplateObject>(uow, inTransaction)
            .Where(item => item.Name == name)
            .OrderBy(item => item.CreatedAt);
        return returnValue;
    }

    public static bool TryFindTemplateByName(DevExpress.Xpo.UnitOfWork uow, bool inTransaction, string name, out CsvDataTemplateObject csvDataTemplateObject)
    {
        var returnValue = FindTemplatesByName(uow, inTransaction, name);
        // When names repeat, the oldest template wins; null means no template has that name.
        csvDataTemplateObject = returnValue.FirstOrDefault();
        return csvDataTemplateObject != null;
    }
    public static bool ExistsTemplateByName(DevExpress.Xpo.UnitOfWork uow, bool inTransaction, string name)
    {
        // Runs the same query as TryFindTemplateByName and discards the found object.
        return TryFindTemplateByName(uow, inTransaction, name, out CsvDataTemplateObject csvDataTemplateObject);
    }

    public override void Refresh()
    {
        // Refreshing only an already created collection avoids forcing a load just to reset it.
        if (csvDataTemplateObjectCollection.IsValueCreated())
        {
            GetTemplateCache().Refresh();
        }
        // Listeners get the reset even when the collection was never loaded.
        RaiseRefreshed(this, EventArgs.Empty);
    }
}
