/*
 * Presents a market's tickers as a ticker collection and resolves the market itself through the
 * business model cache. One constructor derives the tickers from the market object's ticker
 * entries, and the other takes them ready-made.
 */
using System.Collections.Generic;
using System.Linq;

using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

public sealed class LazyMarketHolder : TickerBaseCollection
{
    private readonly MarketObject marketObject;

    public LazyMarketHolder(IBusinessModelState businessModelState, MarketObject marketObject)
        : base(businessModelState, GetTickerBases(businessModelState, marketObject))
    {
        this.marketObject = marketObject;

        // GetMarket is handed over as a delegate, so no market cache lookup is made during
        // construction.
        this._market = new DeferredValue<Market>(this.GetMarket);
    }

    public LazyMarketHolder(IBusinessModelState businessModelState, MarketObject marketObject, IEnumerable<TickerBase> tickerBases)
        : base(businessModelState, tickerBases)
    {
        this.marketObject = marketObject;

        this._market = new DeferredValue<Market>(this.GetMarket);
    }

    /// <summary>
    /// This method is static because it runs in the base constructor call, before the instance
    /// exists. The Select is deferred, so the cache lookups happen only when the base enumerates
    /// the sequence.
    /// </summary>
    private static IEnumerable<TickerBase> GetTickerBases(IBusinessModelState businessModelState, MarketObject marketObject)
    {
        return marketObject.TickerBaseObjects.Select(tickerBaseObject => businessModelState.BusinessModelCache.GetTickerBase(businessModelState, tickerBaseObject));
    }

    private readonly DeferredValue<Market> _market;
    public Market Market
    {
        get
        {
            return this._market.Value;
        }
    }

    private Market GetMarket()
    {
        var Market = this.BusinessModelState.BusinessModelCache.GetMarket(this.BusinessModelState, this.marketObject);

        return Market;
    }
}
