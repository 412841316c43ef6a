using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Loads the objects of a transaction which match a criteria built for the unit of work.
/// </summary>
/// <typeparam name="T">The generic return type of the loaded objects.</typeparam>
public sealed class CriteriaObjectSource<T> : IObjectLoader<T> where T : ModelObjectBase
{
    private readonly Func<UnitOfWork, CriteriaOperator> _transactionFilter;

    public CriteriaObjectSource(Func<UnitOfWork, CriteriaOperator> transactionFilter)
    {
        _transactionFilter = transactionFilter;
    }

    /// <summary>
    /// This returns objects in the unit of work that match the criteria, including ones not yet
    /// committed. The filter is built per unit of work so it can refer to that session.
    /// </summary>
    public IEnumerable<T> LoadObjects(UnitOfWork uow, XPClassInfo xpClassInfo)
    {
        CriteriaOperator criteria = _transactionFilter(uow);
        // The two zeros put no skip or take limit on the results, and the sorting collection is
        // empty, so the order is unspecified.
        return uow.GetObjectsInTransaction(xpClassInfo, criteria, new SortingCollection(), 0, 0, false).Cast<T>();
    }
}
