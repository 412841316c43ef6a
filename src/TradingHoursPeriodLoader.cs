using System.Collections.Generic;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Adds only its constructor; behaviour comes entirely from the base list.
/// </summary>
public sealed class TradingHoursPeriodLoader : FilterableBusinessModelList<MarketTradingHoursPeriodModel>
{
    /// <summary>
    /// Holds the cached business models of the given trading hours period objects.
    /// </summary>
    public TradingHoursPeriodLoader(IBusinessModelState businessModelState, IEnumerable<MarketTradingHoursPeriodObject> periodObjects)
        : base(businessModelState)
    {
        AddBusinessModelRange(periodObjects.Select(o => businessModelState.BusinessModelCache.GetMarketTradingHoursPeriod(businessModelState, o)).ToList());
    }
}
