/*
 * Wraps a watch list object for the business model, exposing its symbols grouped by market, its
 * tickers and its trades. Each of these values is built lazily on first access. Two instances are
 * equal when they wrap the same watch list ID. When the model moves to a dispatcher thread, only
 * the lazy values already built are bound to it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

public sealed class WatchListViewModel : BusinessModelMember
{
   private readonly WatchListObject m_watchListObject;
   private DeferredValue<PropertyDependencyTree<TypeSafeObjectID<MarketObject>, string>> m_symbolsByMarketObjectID;
   private DeferredValue<TickerBaseCollection> m_tickers;
   private DeferredValue<TradesList> m_trades;

   public WatchListViewModel(IBusinessModelState busines_model_state, WatchListObject watch_list_object)
      : base(busines_model_state)
   {
      this.m_watchListObject = watch_list_object;
      this.InitializeLazyFields();
   }

   /// <summary>
   /// Replacing the deferred values means a later call discards anything already built, and each
   /// value is rebuilt on its next access.
   /// </summary>
   public void InitializeLazyFields()
   {
      this.m_symbolsByMarketObjectID = new DeferredValue<PropertyDependencyTree<TypeSafeObjectID<MarketObject>, string>>(this.CreateSymbolsByMarketObjectID);
      this.m_tickers = new DeferredValue<TickerBaseCollection>(this.CreateTickers);
      this.m_trades = new DeferredValue<TradesList>(() =>
      {
         UserObject user = this.BusinessModelState.Session.UserObject;
         // The trades use the state's current trade filter settings plus a criterion limiting them
         // to this watch list, priced in the user's currency.
         PortfolioFilter list = this.BusinessModelState.TradeFilterList.GetSettings();
         list.AddItem(TradeFilterCriteria.ForWatchList(this.WatchListObject.TypeSafeWatchListObjectID));
         return new TradesList(this.BusinessModelState, user.CurrencyObject, list);
      });
   }

   public WatchListObject WatchListObject
   {
      get { return this.m_watchListObject; }
   }

   public string Name
   {
      get { return this.WatchListObject.Name; }
   }

   public IReadOnlyDictionary<TypeSafeObjectID<MarketObject>, IReadOnlyCollection<string>> SymbolsByMarketObjectID
   {
      get { return this.m_symbolsByMarketObjectID.Value; }
   }

   public TickerBaseCollection Tickers
   {
      get { return this.m_tickers.Value; }
   }

   public TradesList Trades
   {
      get { return this.m_trades.Value; }
   }

   public override bool Equals(object obj)
   {
      if (obj != null && this.GetType() == obj.GetType())
      {
         WatchListViewModel other = (WatchListViewModel)obj;
         // Equality ignores everything except the watch list ID, so wrappers built with different
         // business model states can compare equal.
         return this.WatchListObject.TypeSafeWatchListObjectID == other.WatchListObject.TypeSafeWatchListObjectID;
      }
      return false;
   }

   public override int GetHashCode()
   {
      // The hash uses the watch list's Oid and does not depend on which lazy values have been
      // built.
      return this.WatchListObject.Oid.GetHashCode();
   }

   protected override void OnTransitionFromThread(Dispatcher dispatcher, ConditionalWeakTable<IDispatcherBinding, object> bindings)
   {
      base.OnTransitionFromThread(dispatcher, bindings);
      // The checks keep binding from forcing trades or tickers to be built just to attach them to
      // the dispatcher.
      if (this.m_trades.IsValueCreated())
      {
         this.Trades.BindDispatcher(dispatcher, bindings);
      }
      if (this.m_tickers.IsValueCreated())
      {
         this.Tickers.BindDispatcher(dispatcher, bindings);
      }
   }

   private PropertyDependencyTree<TypeSafeObjectID<MarketObject>, string> CreateSymbolsByMarketObjectID()
   {
      // Each market ID maps to a HashSet, so a symbol listed twice under the same market is stored
      // once. For example, two symbols with the same ticker on one market give that market a
      // single entry.
      PropertyDependencyTree<TypeSafeObjectID<MarketObject>, string> result = PropertyDependencyTree<TypeSafeObjectID<MarketObject>, string>.Create(() => new HashSet<string>());
      foreach (SymbolObject symbol in this.WatchListObject.SymbolObjects)
      {
         result.AddValue(symbol.MarketObject.TypeSafeMarketObjectID, symbol.TickerSymbol);
      }
      return result;
   }

   private TickerBaseCollection CreateTickers()
   {
      // Each ticker object is turned into a ticker via the business model cache before being
      // collected.
      IEnumerable<TickerBase> tickers = TickerCache.QueryWatchListTickers(false, this.WatchListObject).Select(this.CreateTicker);
      return new TickerBaseCollection(this.BusinessModelState, tickers);
   }

   private TickerBase CreateTicker(TickerBaseObject tickerBaseObject)
   {
      return this.BusinessModelState.BusinessModelCache.GetTickerBase(this.BusinessModelState, tickerBaseObject);
   }
}
