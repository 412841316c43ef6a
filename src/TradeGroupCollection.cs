using System;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class TradeGroupCollection : FilterableBusinessModelList<TradeGroup>
{
    /// <summary>
    /// Holds the cached business models of the given trade group objects.
    /// </summary>
    public TradeGroupCollection(IBusinessModelState businessModelState, System.Collections.Generic.IEnumerable<TradeGroupObject> tradeGroupObjects)
        : base(businessModelState)
    {
        AddBusinessModelRange(tradeGroupObjects.Select(o => businessModelState.BusinessModelCache.GetTradeGroup(businessModelState, o)).ToList());
    }

    /// <summary>
    /// Holds every trade group of the state's user.
    /// </summary>
    public TradeGroupCollection(IBusinessModelState businessModelState)
        : this(businessModelState, businessModelState.Session.GetTaxLots().GetTradeGroupObjects().DatabaseModelObjectCollection)
    {
    }

    #region Methods

    /// <summary>
    /// Compares IDs across all business models, not just those passing the current filters.
    /// </summary>
    public bool ContainsTradeGroup(TypeSafeObjectID<TradeGroupObject> tradeGroupObjectID)
    {
        foreach (TradeGroup tradeGroup in BusinessModels)
        {
            if (tradeGroup.TradeGroupObject.TypeSafeTradeGroupObjectID == tradeGroupObjectID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when the two collections share at least one trade group ID; an empty collection on
    /// either side gives false.
    /// </summary>
    public bool IntersectsWith(TradeGroupCollection tradeGroupCollection)
    {
        return BusinessModels.Select(so => so.TradeGroupObject.TypeSafeTradeGroupObjectID).
                              Intersect(tradeGroupCollection.BusinessModels.Select(so => so.TradeGroupObject.TypeSafeTradeGroupObjectID)).Any();
    }

    public void FilterByIds(TypeSafeObjectID<TradeGroupObject>[] tradeGroupObjectIDs)
    {
        // The array is captured by reference, so later changes to it alter what the filter
        // matches.
        var iCondition = new Func<TradeGroup, bool>(p => tradeGroupObjectIDs.Contains(p.TradeGroupObject.TypeSafeTradeGroupObjectID));

        AddFilter(iCondition);
    }

    public void FilterByNames(string[] tradeGroupNames)
    {
        // Name match is exact and case-sensitive.
        var iCondition = new Func<TradeGroup, bool>(p => tradeGroupNames.Contains(p.Name));

        AddFilter(iCondition);
    }

    public void FilterOpen()
    {
        FilterByStatus(TradeGroupStatusType.Open);
    }

    public void FilterClosed()
    {
        FilterByStatus(TradeGroupStatusType.Closed);
    }

    public void FilterByStatus(TradeGroupStatusType tradeGroupStatusType)
    {
        var iCondition = new Func<TradeGroup, bool>(p => p.Status == tradeGroupStatusType);

        AddFilter(iCondition);
    }

    #endregion
}
