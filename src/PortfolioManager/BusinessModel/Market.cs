/*
 * Wraps a stored market record for the business model, reading type and name straight from the
 * record and building its currency, trading hours template and ticker holder through DeferredValue
 * on first access. Markets compare equal when their records share a TypeSafeMarketObjectID, and
 * the hash comes from the record's Oid. On a dispatcher change, the ticker holder is rebound only
 * if it has already been created.
 */
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
  public class Market : BusinessModelMember
  {

    public Market(IBusinessModelState businessModelState, MarketObject marketObject)
      : base(businessModelState) {
      MarketObject = marketObject;
      Initialize();
    }

    private void Initialize() {
      // The key is derived from the record by an explicit cast once at construction and never
      // reassigned afterwards.
      MarketKey = (MarketObjectId)MarketObject;
      currentCurrency = new DeferredValue<Currency>(CreateCurrency);
      marketTradingHoursTemplate = new DeferredValue<MarketTradingHoursViewModel>(CreateMarketTradingHoursTemplate);
      // The ticker holder is built on first use of Tickers, from the same state and record the
      // market holds.
      tickers = new DeferredValue<LazyMarketHolder>(() => new LazyMarketHolder(BusinessModelState, MarketObject));
    }

    public MarketObjectId MarketKey { get; private set; }

    public MarketObject MarketObject { get; }

    public MarketType MarketType { get => MarketObject.MarketType; }
    public string Name { get => MarketObject.Name; }

    public Currency Currency { get => currentCurrency.Value; }

    public MarketTradingHoursViewModel MarketTradingHoursTemplate { get => marketTradingHoursTemplate.Value; }

    public LazyMarketHolder Tickers { get => tickers.Value; }

    /// <summary>
    /// Equality needs the exact same runtime type and the same typed record id; a subclass instance
    /// never equals a plain Market.
    /// </summary>
    public override bool Equals(object obj) {
      if (obj != null && GetType() == obj.GetType())
      {
        Market mailTo = (Market)obj;
        return MarketObject.TypeSafeMarketObjectID == mailTo.MarketObject.TypeSafeMarketObjectID;
      }
      else
      {
        return false;
      }
    }

    public override int GetHashCode() {
      return MarketObject.Oid.GetHashCode();
    }

    protected override void OnTransitionFromThread(Dispatcher newThreadDispatcher, ConditionalWeakTable<IDispatcherBinding, object> objectsVisited) {
      base.OnTransitionFromThread(newThreadDispatcher, objectsVisited);
      // Checking IsValueCreated avoids building the ticker holder just to rebind it; a holder
      // created later is built after the transition.
      if (tickers.IsValueCreated()) {
        Tickers.BindDispatcher(newThreadDispatcher, objectsVisited);
      }
    }

    private Currency CreateCurrency() {
      // Only ordinary markets carry their own currency; every other market type reports
      // Currency.Undefined.
      return MarketObject.MarketType == MarketType.Ordinary ? BusinessModelState.BusinessModelCache.GetCurrency(MarketObject.CurrencyObject) : Currency.Undefined;
    }

    private MarketTradingHoursViewModel CreateMarketTradingHoursTemplate() {
      // The template is fetched through the shared business model cache, keyed by the record's
      // trading hours template object.
      return BusinessModelState.BusinessModelCache.GetMarketTradingHoursTemplate(BusinessModelState, MarketObject.MarketTradingHoursTemplateObject);
    }

    private DeferredValue<Currency> currentCurrency;
    private DeferredValue<MarketTradingHoursViewModel> marketTradingHoursTemplate;
    private DeferredValue<LazyMarketHolder> tickers;

  }

}
