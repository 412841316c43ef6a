/*
 * Holds every trade group union of the state's user as business models and lets callers narrow
 * them by adding predicates for ids, names or status. HasTradeGroupUnion scans BusinessModels
 * linearly and stops at the first id match.
 */
using System;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class TradeGroupUnionFilter : FilterableBusinessModelList<TradeGroupUnion>
{
    /// <summary>
    /// Starts with every trade group union of the state's user, taken from the business model cache.
    /// </summary>
    public TradeGroupUnionFilter(IBusinessModelState businessModelState) : base(businessModelState)
    {
        AddBusinessModelRange(businessModelState.Session.GetTradeGroupUnionController().GetTradeGroupUnions().DatabaseModelObjectCollection
            .Select(o => businessModelState.BusinessModelCache.GetTradeGroupUnion(businessModelState, o)).ToList());
    }

    public bool HasTradeGroupUnion(TypeSafeObjectID<TradeGroupUnionObject> tradeGroupUnionKey)
    {
        bool result;

        foreach (TradeGroupUnion businessModel in BusinessModels)
        {
            if (businessModel.TradeGroupUnionObject.TypeSafeTradeGroupUnionObjectID == tradeGroupUnionKey)
            {
                result = true;

                return result;
            }
        }

        return false;
    }

    public void FilterByIds(TypeSafeObjectID<TradeGroupUnionObject>[] tradeGroupUnionKeys)
    {
        // The lambda captures the array itself, so later changes to its contents change what the
        // filter accepts.
        Func<TradeGroupUnion, bool> filter = tradeGroupUnion => tradeGroupUnionKeys.Contains(tradeGroupUnion.TradeGroupUnionObject.TypeSafeTradeGroupUnionObjectID);

        AddFilter(filter);
    }

    public void FilterByNames(string[] tradeGroupUnionNames)
    {
        // Enumerable.Contains uses default string equality here, so names must match exactly and
        // case-sensitively.
        Func<TradeGroupUnion, bool> filter = tradeGroupUnion => tradeGroupUnionNames.Contains(tradeGroupUnion.Name);

        AddFilter(filter);
    }

    public void FilterOpen()
    {
        FilterByStatus(TradeGroupUnionStatusType.Open);
    }

    public void FilterClosed()
    {
        FilterByStatus(TradeGroupUnionStatusType.Closed);
    }

    public void FilterByStatus(TradeGroupUnionStatusType Status)
    {
        // Each status filter is a separate predicate.
        Func<TradeGroupUnion, bool> filter = businessModel => businessModel.Status == Status;

        AddFilter(filter);
    }
}
