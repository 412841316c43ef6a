/*
 * Builds the trades for a base currency from open-trade records and holds many cached figures over
 * them, each in a DeferredValue field. Records go through TradeBuilder.CreateTrades, then
 * ApplyTradeFilterExpenses, then AddBusinessModelRange, and InitializeStatistics is the last step.
 * ApplyTradeFilterExpenses uses the selected filter's date range and filter mode to set the date
 * filters on each trade's buy and sell expenses. The public constructors either take records that
 * were already fetched or fetch them from the session's events. The private constructor takes
 * built trades and skips both the building and the expense step.
 */
using System;
using System.Collections.Generic;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
    public partial class TradesList : FilterableBusinessModelList<TradeBase>
    {
        /// <summary>
        /// Readonly, so one currency holds for the whole list. The public constructors resolve it
        /// from a CurrencyObject through BusinessModelCache, and the private constructor takes an
        /// already resolved Currency.
        /// </summary>
        private readonly Currency baseCurrency;

        private DeferredValue<IDateRange> TradeSummary;
        private DeferredValue<IDateRange> sellDateTimeRange;

        /// <summary>
        /// The trade counts come in pairs, a plain figure and a WithIncome variant, for break-even,
        /// profitable and losing trades.
        /// </summary>
        private DeferredValue<int> breakEvenTradesCount;
        private DeferredValue<int> breakEvenWithIncomeTradesCount;
        private DeferredValue<int> profitableTradesCount;
        private DeferredValue<int> profitableWithIncomeTradesCount;
        private DeferredValue<int> losingTradesCount;
        private DeferredValue<int> losingWithIncomeTradesCount;

        /// <summary>
        /// Quantities are nullable decimals, so a figure can be absent rather than zero.
        /// </summary>
        private DeferredValue<decimal?> totalQuantity;
        private DeferredValue<decimal?> openQuantity;
        private DeferredValue<decimal?> closedQuantity;
        private DeferredValue<decimal?> soldQuantity;
        private DeferredValue<decimal?> remainingQuantity;
        private DeferredValue<decimal?> TotalDividends;
        private DeferredValue<decimal?> TotalInterest;

        private DeferredValue<Money> MarketValue;
        private DeferredValue<Money> TotalCost;
        private DeferredValue<Money> TotalProceeds;
        private DeferredValue<Money> TotalExpenses;
        private DeferredValue<Money> TotalIncome;
        private DeferredValue<Money> totalInitialMarketExposure;
        private DeferredValue<Money> largestInitialMarketExposure;
        private DeferredValue<Money> smallestInitialMarketExposure;
        private DeferredValue<Money> averageInitialMarketExposure;
        private DeferredValue<Money> BuyExpenses;
        private DeferredValue<Money> SellExpenses;
        private DeferredValue<Money> TaxTotal;
        private DeferredValue<Money> AccruedInterest;
        private DeferredValue<Money> FxGain;
        private DeferredValue<Money> FxLoss;
        private DeferredValue<Money> RealizedProfit;
        private DeferredValue<Money> RealizedLoss;
        private DeferredValue<Money> UnrealizedProfit;
        private DeferredValue<Money> TotalProfitLossNotifier;
        private DeferredValue<Money> OpenPositionValue;
        private DeferredValue<Money> ClosedPositionValue;
        private DeferredValue<Money> UnrealizedLoss;
        private DeferredValue<Money> AverageBuyPrice;
        private DeferredValue<Money> AverageSellPrice;
        private DeferredValue<Money> OpeningCost;
        private DeferredValue<Money> AverageProfitLossNotifier;
        private DeferredValue<Money> AverageProfitLossWithIncomeNotifier;
        private DeferredValue<Money> AverageLossNotifier;
        private DeferredValue<Money> AverageLossWithIncomeNotifier;
        private DeferredValue<Money> ExchangeCost;
        private DeferredValue<Money> WithholdingTax;

        private DeferredValue<decimal?> ReturnOnCost;
        private DeferredValue<decimal?> ReturnOnValue;
        private DeferredValue<decimal?> DividendYield;
        private DeferredValue<decimal?> CashYield;
        private DeferredValue<decimal?> TotalReturnRate;
        private DeferredValue<decimal?> RealizedReturnRate;
        private DeferredValue<decimal?> UnrealizedReturnRate;
        private DeferredValue<decimal?> WeightedAverageCost;
        private DeferredValue<decimal?> WeightedAverageValue;
        private DeferredValue<decimal?> MaxDrawdown;
        private DeferredValue<decimal?> PeakValue;
        private DeferredValue<decimal?> TroughValue;
        private DeferredValue<decimal?> BreakEvenPrice;
        private DeferredValue<decimal?> TargetPrice;

        /// <summary>
        /// Each of these holds ticker and trade pairs, so a trade can be read together with its
        /// ticker.
        /// </summary>
        private DeferredValue<ResultList<Tuple<TickerBase, TradeBase>>> OpenTickerTrades;
        private DeferredValue<ResultList<Tuple<TickerBase, TradeBase>>> ClosedTickerTrades;
        private DeferredValue<ResultList<Tuple<TickerBase, TradeBase>>> SoldTickerTrades;
        private DeferredValue<ResultList<Tuple<TickerBase, TradeBase>>> PartialTickerTrades;

        /// <summary>
        /// These split the trades into nested TradesList instances keyed by instrument type,
        /// currency or market. The dictionaries below hold one figure per key for the same three
        /// keys.
        /// </summary>
        private DeferredValue<Dictionary<InstrumentType, TradesList>> TradesByInstrumentType;
        private DeferredValue<Dictionary<Currency, TradesList>> TradesByCurrency;
        private DeferredValue<Dictionary<Market, TradesList>> TradesByMarket;

        private DeferredValue<Dictionary<InstrumentType, decimal?>> ReturnRateByInstrumentType;
        private DeferredValue<Dictionary<Currency, decimal?>> ReturnRateByCurrency;
        private DeferredValue<Dictionary<Market, decimal?>> ReturnRateByMarket;

        private DeferredValue<Dictionary<InstrumentType, decimal?>> CostByInstrumentType;
        private DeferredValue<Dictionary<Currency, decimal?>> CostByCurrency;
        private DeferredValue<Dictionary<Market, decimal?>> CostByMarket;

        private DeferredValue<Dictionary<InstrumentType, Money>> GainByInstrumentType;
        private DeferredValue<Dictionary<Currency, Money>> GainByCurrency;
        private DeferredValue<Dictionary<Market, Money>> GainByMarket;

        private DeferredValue<Dictionary<InstrumentType, Money>> LossByInstrumentType;
        private DeferredValue<Dictionary<Currency, Money>> LossByCurrency;
        private DeferredValue<Dictionary<Market, Money>> LossByMarket;

        private DeferredValue<Money> ProfitShare;
        private DeferredValue<Money> LossShare;
        private DeferredValue<Money> ReserveAmount;
        private DeferredValue<Money> PendingAmount;
        private DeferredValue<Money> ReceivableAmount;
        private DeferredValue<Money> PayableAmount;
        private DeferredValue<Money> AdjustedCost;
        private DeferredValue<Money> AdjustedValue;
        private DeferredValue<Money> CarryForwardCost;
        private DeferredValue<Money> CarryForwardValue;
        private DeferredValue<Money> ImpliedCost;
        private DeferredValue<Money> ImpliedValue;
        private DeferredValue<Money> SettledAmount;
        private DeferredValue<Money> UnsettledAmount;

        /// <summary>
        /// Position counts are plain ints, so they have no absent state, unlike the nullable
        /// figures.
        /// </summary>
        private DeferredValue<int> OpenPositionCount;
        private DeferredValue<int> ClosedPositionCount;
        private DeferredValue<int> PartialPositionCount;
        private DeferredValue<int> ActivePositionCount;

        private DeferredValue<Money> ReserveTotal;
        private DeferredValue<Money> PendingTotal;
        private DeferredValue<Money> ReceivableTotal;
        private DeferredValue<Money> PayableTotal;

        private DeferredValue<decimal?> NetCashFlow;
        private DeferredValue<decimal?> NetCashFlowRate;

        // The cached figures the pieces of this class compute and read under these names.
        private DeferredValue<decimal?> averageDaysHeld;
        private DeferredValue<decimal?> breakEvenAverageDaysHeld;
        private DeferredValue<decimal?> breakEvenWithIncomeAverageDaysHeld;
        private DeferredValue<decimal?> profitableAverageDaysHeld;
        private DeferredValue<decimal?> profitableWithIncomeAverageDaysHeld;
        private DeferredValue<decimal?> losingWithIncomeAverageDaysHeld;
        private DeferredValue<Money> stopLossNetLiquidationValue;
        private DeferredValue<Money> targetNetLiquidationValue;
        private DeferredValue<Money> totalBuyNetAmount;
        private DeferredValue<Money> totalSellNetAmount;
        private DeferredValue<Money> totalFinalMarketExposure;
        private DeferredValue<Money> averageFinalMarketExposure;
        private DeferredValue<Money> averageInitialMarginWithCosts;
        private DeferredValue<Money> totalProfitWithIncome;
        private DeferredValue<ResultList<Tuple<TickerBase, TradeBase>>> tenBestByProfitLoss;
        private DeferredValue<Dictionary<InstrumentType, Money>> marketExposureByInstrumentType;
        private DeferredValue<Money> totalSellOtherTradeExpenseAmount;
        private DeferredValue<Money> averageOriginalRisk;
        private DeferredValue<decimal?> expectancyRatio;

        /// <summary>
        /// Takes open-trade records that were already fetched, but builds the trades with the
        /// state's own TradeFilterList and also uses that list for the expense step. The records
        /// passed in are therefore expected to match that filter.
        /// </summary>
        public TradesList(IBusinessModelState businessModelState, CurrencyObject baseCurrencyObject,
            IEnumerable<OpenTradeBaseObject> openTradeBaseObjects) : base(businessModelState)
        {
            this.baseCurrency = businessModelState.BusinessModelCache.GetCurrency(baseCurrencyObject);
            var list = TradeBuilder.CreateTrades(businessModelState,
                businessModelState.TradeFilterList, openTradeBaseObjects);

            // The expense filters are set before the trades enter the list, so the list never
            // holds trades whose expenses are still unfiltered.
            ApplyTradeFilterExpenses(list, businessModelState.TradeFilterList);
            this.AddBusinessModelRange(list);

            // Runs only after the trades are added, so it always sees the full list.
            this.InitializeStatistics();
        }

        /// <summary>
        /// Fetches the positions the state's own TradeFilterList selects.
        /// </summary>
        public TradesList(IBusinessModelState businessModelState, CurrencyObject baseCurrencyObject)
            : this(businessModelState, baseCurrencyObject, businessModelState.TradeFilterList)
        {
        }

        public TradesList(IBusinessModelState businessModelState, CurrencyObject baseCurrencyObject,
            IFilterSource tradeFilterList) : base(businessModelState)
        {
            this.baseCurrency = businessModelState.BusinessModelCache.GetCurrency(baseCurrencyObject);

            // Unlike the first constructor, the records here are fetched and built with the
            // tradeFilterList argument rather than with the state's list.
            var list = CreateFilteredTrades(businessModelState, tradeFilterList);

            ApplyTradeFilterExpenses(list, tradeFilterList);
            this.AddBusinessModelRange(list);

            this.InitializeStatistics();
        }

        /// <summary>
        /// Takes trades that are already built and adds them as given. It does no currency lookup
        /// through the cache and does not call ApplyTradeFilterExpenses, so the trades keep
        /// whatever expense filters they already carry.
        /// </summary>
        private TradesList(IBusinessModelState businessModelState, Currency baseCurrency,
            IEnumerable<TradeBase> tradeList) : base(businessModelState)
        {
            this.baseCurrency = baseCurrency;

            this.AddBusinessModelRange(tradeList);

            this.InitializeStatistics();
        }

        private static IEnumerable<TradeBase> CreateFilteredTrades(IBusinessModelState businessModelState,
            IFilterSource tradeFilterList)
        {
            // The events of the session are queried with the given filter, and the same filter is
            // then passed to TradeBuilder, so selection and building agree.
            IEnumerable<OpenTradeBaseObject> openTradeBaseObjects =
                businessModelState.Session.GetEvents().GetFilteredOpenTrades(false, tradeFilterList);
            var tradeList = TradeBuilder.CreateTrades(businessModelState, tradeFilterList,
                openTradeBaseObjects);
            return tradeList;
        }

        /// <summary>
        /// Changes the trades in place through their expense collections and returns nothing.
        /// Nothing changes when no filter item is selected or its date range is not enabled.
        /// </summary>
        private static void ApplyTradeFilterExpenses(IEnumerable<TradeBase> list, IFilterSource tradeFilterList)
        {
            if (tradeFilterList.GetSelectedItem() == null)
                return;
            // With a disabled range no end date applies, so expenses stay as they were built.
            if (!tradeFilterList.GetSelectedItem().GetDataRange().IsEnabled(true))
                return;
            var filterCriteria = tradeFilterList.GetSelectedItem();
            foreach (var trade in list)
            {
                // The mode is read for each trade, but it does not depend on the trade. In
                // InitialOpen mode the buy-expense filters are turned off and reapplied. The sell
                // expenses are skipped entirely in that mode, so they keep their prior filtering.
                if (tradeFilterList.GetFilterMode() == TradeFilterModeType.InitialOpen)
                {
                    trade.BuyTradeExpenses.SetFiltersEnabled(false);
                    trade.BuyTradeExpenses.ApplyFilters();
                    continue;
                }

                // The range's EndDate must hold a value here, because reading Value on an empty
                // nullable throws. The same end date then cuts off both the buy expenses and, for
                // sold trades, the sell expenses.
                trade.BuyTradeExpenses.SetFilterEndDate(filterCriteria.GetDataRange().EndDate.Value);
                trade.BuyTradeExpenses.ApplyFilters();
                // Trades that are not sold have only their buy expenses filtered, and their sell
                // expenses are left as they were.
                if (!trade.IsSold)
                    continue;
                trade.SellTradeExpenses.SetFilterEndDate(filterCriteria.GetDataRange().EndDate.Value);
                trade.SellTradeExpenses.ApplyFilters();
            }
        }
    }
}
