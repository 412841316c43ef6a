using System.Collections.Generic;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

public class TickerBaseCollection : FilterableBusinessModelList<TickerBase>
{
    public TickerBaseCollection(IBusinessModelState businessModelState, IEnumerable<TickerBase> tickerBases) 
        : base(businessModelState)
    {
        AddBusinessModelRange(tickerBases);
    }

    /// <summary>
    /// Ticker models come from the shared business-model cache, so the same object gives back the
    /// same cached model.
    /// </summary>
    private static IEnumerable<TickerBase> Create(IBusinessModelState businessModelState, IEnumerable<TickerBaseObject> tickerBaseObjects)
    {
        return tickerBaseObjects.Select(t => businessModelState.BusinessModelCache.GetTickerBase(businessModelState, t));
    }

    private static ReadOnlyCustomBindingList<TickerBaseObject> GetList(IBusinessModelState businessModelState)
    {
        ReadOnlyCustomBindingList<TickerBaseObject> returnValue =
            businessModelState.Session.GetTickerCache().GetTickers().DatabaseModelObjectCollection;

        return returnValue;
    }
}
