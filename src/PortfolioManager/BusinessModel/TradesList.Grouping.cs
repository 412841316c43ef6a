/*
 * Splits the trades into sub-lists keyed by instrument type, by the base currency of the buy
 * conversion rate, or by the ticker's market, and derives per-key allocation percents and amounts
 * from those groups. Each Get method builds a fresh dictionary from the current BusinessModels.
 * Each Link method uses GetPropertyChangedLinks().SubscribeLazy to tie a watched expression on
 * this list, such as the trade count or a total, to a Reset call and to the dependent property.
 * The allocation properties read the grouped properties, so they sit one step below the grouping
 * in that chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

#pragma warning disable 1591

namespace PortfolioManager.BusinessModel {
	public partial class TradesList : FilterableBusinessModelList<TradeBase> {
		#region Grouped

		/// <summary>
		/// PropertyDependencyTree collects trades under their key, and each key/value pair then
		/// becomes a separate TradesList that shares this list's BusinessModelState.
		/// </summary>
		private Dictionary<InstrumentType, TradesList> GetGroupedByInstrumentType() {
			var gb = new PropertyDependencyTree<InstrumentType, TradeBase>();
			var r = new Dictionary<InstrumentType, TradesList>();

			foreach(var trade in this.BusinessModels) gb.Add(trade.InstrumentType, trade);
			foreach(var kv in gb){
				// The sub-list keeps the parent's BaseCurrency, because instrument type says
				// nothing about currency. Dictionary.Add throws if the tree ever yields the same
				// key twice.
				r.Add(kv.Key, new TradesList(this.BusinessModelState, BaseCurrency, kv.Value));
			}

			return r;
		}

		/// <summary>
		/// Watches BusinessModels.Count, so adding or removing a trade is linked to
		/// GroupedByInstrumentType. Editing a trade's instrument type without changing the count is
		/// not watched here.
		/// </summary>
		private void LinkGroupedByInstrumentType() { GetPropertyChangedLinks().SubscribeLazy(this, a => a.BusinessModels.Count, () => TradesByInstrumentType.Reset(), () => this.GroupedByInstrumentType); }

		private Dictionary<Currency, TradesList> GetGroupedByCurrency() {
			var gb = new PropertyDependencyTree<Currency, TradeBase>();
			var r = new Dictionary<Currency, TradesList>();

			foreach(var trade in this.BusinessModels) gb.Add(trade.BuyCurrencyConversionRate.BaseCurrency, trade);
			foreach(var kv in gb){
				// Unlike the instrument-type grouping, each sub-list uses its own key currency as
				// its base currency, so its sums are expressed in that currency.
				r.Add(kv.Key, new TradesList(this.BusinessModelState, kv.Key, kv.Value));
			}

			return r;
		}

		private void LinkGroupedByCurrency() { GetPropertyChangedLinks().SubscribeLazy(this, a => a.BusinessModels.Count, () => TradesByCurrency.Reset(), () => this.GroupedByCurrency); }

		private Dictionary<Market, TradesList> GetGroupedByMarket() {
			var gb = new PropertyDependencyTree<Market, TradeBase>();
			var r = new Dictionary<Market, TradesList>();

			foreach(var trade in this.BusinessModels) gb.Add(trade.Ticker.Market, trade);
			foreach(var kv in gb){
				// The base currency of each market sub-list is the currency of that market.
				r.Add(kv.Key, new TradesList(this.BusinessModelState, kv.Key.Currency, kv.Value));
			}

			return r;
		}

		private void LinkGroupedByMarket() {
			// Select is lazy, so the tickers are only enumerated when PrefetchCollection walks
			// them.
			var markets = this.BusinessModels.Select(a => a.Ticker.TickerBaseObject);
			var d = this.BusinessModelState.Session.GetSession().CreateUnitOfWork();
			// Loads MarketObject for every ticker through a new unit of work before the
			// subscription, ahead of GetGroupedByMarket reading trade.Ticker.Market for each
			// trade.
			PrefetchExtensions.PrefetchCollection(d, markets, new Expression<Func<TickerBaseObject, object>>[] { a => a.MarketObject });
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.BusinessModels.Count, () => TradesByMarket.Reset(), () => this.GroupedByMarket);
		}

		/// <summary>
		/// RelativeInitialMarginWithCosts turns each group's figures into a nullable decimal per
		/// instrument type. The values come from GroupedByInstrumentType, so they depend on that
		/// grouping already being built.
		/// </summary>
		private Dictionary<InstrumentType, decimal?> GetAssetInitialMarginWithCostsAllocationPercentByInstrumentType() => this.RelativeInitialMarginWithCosts(this.GroupedByInstrumentType);

		/// <summary>
		/// Two subscriptions are needed because the percent depends on both the overall total and
		/// the grouping. Either one changing must be linked to the property.
		/// </summary>
		private void LinkAssetInitialMarginWithCostsAllocationPercentByInstrumentType() {
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.TotalInitialMarginWithCosts, () => ReturnRateByInstrumentType.Reset(), () => this.AssetInitialMarginWithCostsAllocationPercentByInstrumentType);
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.GroupedByInstrumentType, () => ReturnRateByInstrumentType.Reset(), () => this.AssetInitialMarginWithCostsAllocationPercentByInstrumentType);
		}

		private Dictionary<Currency, decimal?> GetAssetInitialMarginWithCostsAllocationPercentByCurrency() => this.RelativeInitialMarginWithCosts(this.GroupedByCurrency);

		private void LinkAssetInitialMarginWithCostsAllocationPercentByCurrency() {
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.GroupedByCurrency, () => ReturnRateByCurrency.Reset(), () => this.AssetInitialMarginWithCostsAllocationPercentByCurrency);
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.TotalInitialMarginWithCosts, () => ReturnRateByCurrency.Reset(), () => this.AssetInitialMarginWithCostsAllocationPercentByCurrency);
		}

		private Dictionary<Market, decimal?> GetAssetInitialMarginWithCostsAllocationPercentByMarket() => this.RelativeInitialMarginWithCosts(this.GroupedByMarket);

		private void LinkAssetInitialMarginWithCostsAllocationPercentByMarket() {
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.GroupedByMarket, () => ReturnRateByMarket.Reset(), () => this.AssetInitialMarginWithCostsAllocationPercentByMarket);
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.TotalInitialMarginWithCosts, () => ReturnRateByMarket.Reset(), () => this.AssetInitialMarginWithCostsAllocationPercentByMarket);
		}

		/// <summary>
		/// Market exposure uses sell net amounts in place of initial margin, and it is linked to
		/// TotalSellNetAmount rather than TotalInitialMarginWithCosts.
		/// </summary>
		private Dictionary<InstrumentType, decimal?> GetAssetMarketExposureAllocationPercentByInstrumentType() => this.RelativeSellNetAmounts(this.GroupedByInstrumentType);

		private void LinkAssetMarketExposureAllocationPercentByInstrumentType() {
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.TotalSellNetAmount, () => CostByInstrumentType.Reset(), () => this.AssetMarketExposureAllocationPercentByInstrumentType);
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.GroupedByInstrumentType, () => CostByInstrumentType.Reset(), () => this.AssetMarketExposureAllocationPercentByInstrumentType);
		}

		private Dictionary<Currency, decimal?> GetAssetMarketExposureAllocationPercentByCurrency() => this.RelativeSellNetAmounts(this.GroupedByCurrency);

		private void LinkAssetMarketExposureAllocationPercentByCurrency() {
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.TotalSellNetAmount, () => CostByCurrency.Reset(), () => this.AssetMarketExposureAllocationPercentByCurrency);
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.GroupedByCurrency, () => CostByCurrency.Reset(), () => this.AssetMarketExposureAllocationPercentByCurrency);
		}

		private Dictionary<Market, decimal?> GetAssetMarketExposureAllocationPercentByMarket() => this.RelativeSellNetAmounts(this.GroupedByMarket);

		private void LinkAssetMarketExposureAllocationPercentByMarket() {
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.TotalSellNetAmount, () => CostByMarket.Reset(), () => this.AssetMarketExposureAllocationPercentByMarket);
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.GroupedByMarket, () => CostByMarket.Reset(), () => this.AssetMarketExposureAllocationPercentByMarket);
		}

		/// <summary>
		/// Returns Money amounts per key instead of percents, built by InitialMarginWithCostsByKey
		/// from the grouped sub-lists.
		/// </summary>
		private Dictionary<InstrumentType, Money> GetAssetInitialMarginWithCostsAllocationAmountByInstrumentType() => InitialMarginWithCostsByKey(this.GroupedByInstrumentType);

		private void LinkAssetInitialMarginWithCostsAllocationAmountByInstrumentType() {
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.TotalInitialMarginWithCosts, () => GainByInstrumentType.Reset(), () => this.AssetInitialMarginWithCostsAllocationAmountByInstrumentType);
			GetPropertyChangedLinks().SubscribeLazy(this, a => a.GroupedByInstrumentType, () => GainByInstrumentType.Reset(), () => this.AssetInitialMarginWithCostsAllocationAmountByInstrumentType);
		}

		/// <summary>
		/// Amounts per currency group. Each sub-list was built with its key as base currency, so
		/// each amount belongs to its own currency.
		/// </summary>
		private Dictionary<Currency, Money> GetAssetInitialMarginWithCostsAllocationAmountByCurrency() => InitialMarginWithCostsByKey(this.GroupedByCurrency);
		#endregion
	}
}
