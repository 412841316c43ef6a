using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Loads the objects of a unit of work through a LINQ query built for that unit of work.
/// </summary>
/// <typeparam name="T">The generic return type of the loaded objects.</typeparam>
public sealed class SessionQueryCache<T> : IObjectLoader<T> where T : ModelObjectBase
{
    private readonly Func<UnitOfWork, XPQuery<T>, IQueryable<T>> _query;

    public SessionQueryCache(Func<UnitOfWork, XPQuery<T>, IQueryable<T>> query)
    {
        _query = query;
    }

    /// <summary>
    /// The query runs over the unit of work's objects in transaction, so objects not yet
    /// committed are included, as with CriteriaObjectSource.
    /// </summary>
    public IEnumerable<T> LoadObjects(UnitOfWork uow, XPClassInfo xpClassInfo)
    {
        return _query(uow, new XPQuery<T>(uow, true)).ToList();
    }
}
