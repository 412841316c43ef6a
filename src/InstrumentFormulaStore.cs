/*
 * Gives access to instrument formula objects through a data session and loads the collection
 * lazily on first use. The loader registers an object factory and a reload watch on the
 * collection, and the constructor subscribes the store to the same reload message. The query, add
 * and update helpers all go through GetFormulas, so any of them triggers the load. The static
 * helpers build change loggers and run queries on a unit of work the caller passes in, apart from
 * any store instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.Xpo;

using PortfolioManager.DatabaseModel;
using Views;

public sealed class InstrumentFormulaStore : DataSourceBase
{
    /// <summary>
    /// Deferred so that the session is not asked for the collection until GetFormulas is first
    /// called; Refresh checks IsValueCreated so that it does not force that load.
    /// </summary>
    private readonly DeferredValue<IObjectCollection<InstrumentFormulaObject>> formulas;

    public InstrumentFormulaStore(IDataSession dataSession, bool readOnly)
        : base(dataSession, readOnly)
    {
        formulas = CreateFormulasLoader(dataSession);
        SubscribeReload(Views.MessageType.ReloadInstrumentFormulas);
    }

    private DeferredValue<IObjectCollection<InstrumentFormulaObject>> CreateFormulasLoader(IDataSession dataSession)
    {
        return new DeferredValue<IObjectCollection<InstrumentFormulaObject>>(() =>
        {
            // This body runs once, on the first access to the deferred value.
            var collection = dataSession.GetCollection<InstrumentFormulaObject>();
            // The factory lets the collection create new formula objects bound to the unit of work
            // it is given.
            collection.RegisterCollection(typeof(InstrumentFormulaObject),
                new ObjectFactory<InstrumentFormulaObject>((unitOfWork, args) => new InstrumentFormulaObject(unitOfWork)));
            WatchCollection(collection, new[] { Views.MessageType.ReloadInstrumentFormulas });
            return collection;
        });
    }

    public IObjectCollection<InstrumentFormulaObject> GetFormulas()
    {
        return formulas.Value;
    }

    public IObjectSet<InstrumentFormulaObject> GetFormulasQuery()
    {
        return GetDataSession().CreateQuery<InstrumentFormulaObject>(GetFormulas());
    }

    /// <summary>
    /// Returns the session's child collection built from the loaded formulas and the given formula,
    /// loading the formulas first if they are not loaded yet.
    /// </summary>
    public IReadOnlyModelCollection<InstrumentFormulaObject, InstrumentFormulaObject> AddFormula(InstrumentFormulaObject formula)
    {
        return GetDataSession().GetChildCollection<InstrumentFormulaObject, InstrumentFormulaObject>(GetFormulas(), formula);
    }

    public IModelSource<InstrumentFormulaObject, InstrumentFormulaObject> UpdateFormula(InstrumentFormulaObject formula)
    {
        return GetDataSession().GetChildSource<InstrumentFormulaObject, InstrumentFormulaObject>(GetFormulas(), formula);
    }

    public static ModelChangeLogger<InstrumentFormulaObject> CreateFormulaRecord(UserObject user,
        IObjectEvents<InstrumentFormulaObject> events)
    {
        return new ModelChangeLogger<InstrumentFormulaObject>(user, true, ResourceStrings.Lookup(-467431107), events);
    }

    /// <summary>
    /// Builds the base logger first, then adds the formula's output fields to it as an association.
    /// </summary>
    public static ModelChangeLogger<InstrumentFormulaObject> CreateFormulaRecord(UserObject user,
        IObjectEvents<InstrumentFormulaObject> events, InstrumentFormulaObject formula,
        IObjectCollection<OutputFieldFormulaObject> outputFields)
    {
        var logger = CreateFormulaRecord(user, events);
        logger.AddAssociation<OutputFieldFormulaObject>(formula, ResourceStrings.Lookup(-467429670),
            ResourceStrings.Lookup(-467429664), outputFields);
        return logger;
    }

    public static IEnumerable<InstrumentFormulaObject> FindByInstrumentType(UnitOfWork unitOfWork, bool loaded, InstrumentType instrumentType)
    {
        return new XPQuery<InstrumentFormulaObject>(unitOfWork, loaded)
            .Where(obj => obj.InstrumentType == instrumentType);
    }

    public static IEnumerable<InstrumentFormulaObject> FindByName(UnitOfWork unitOfWork, bool loaded, string name)
    {
        return new XPQuery<InstrumentFormulaObject>(unitOfWork, loaded)
            .Where(obj => obj.Name == name);
    }

    /// <summary>
    /// On a match this returns true with the first formula of that name; with no match it returns
    /// false and sets the out value to null.
    /// </summary>
    public static bool TryFindByName(UnitOfWork unitOfWork, bool loaded, string name,
        out InstrumentFormulaObject instrumentFormulaObject)
    {
        var instrumentFormulaObjects = FindByName(unitOfWork, loaded, name);
        instrumentFormulaObject = instrumentFormulaObjects.FirstOrDefault();
        return instrumentFormulaObject != null;
    }

    /// <summary>
    /// Reloads the collection only if it was already loaded, but raises Refreshed in every case.
    /// </summary>
    public override void Refresh()
    {
        if (formulas.IsValueCreated())
        {
            GetFormulas().Refresh();
        }
        RaiseRefreshed(this, EventArgs.Empty);
    }
}
