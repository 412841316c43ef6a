/*
 * Builds the trade list's summary statistics, each wrapped in a DeferredValue that pairs a
 * computation over BusinessModels with a linking callback passed as its third argument.
 * InitializeStatistics fetches the shared PropertyChangedLinks object first, and the inline
 * callbacks subscribe through it. Money totals convert each trade's amount into BaseCurrency with
 * BusinessModelState.CurrencyConverter. Buy-side amounts are converted at BuyDateTime and profit,
 * loss and sell-side amounts at SelectedSellDateTime, so every sum holds one currency. Counts and
 * averages filter trades by the sign of ProfitLoss or ProfitLossWithIncome. Grouped figures split
 * the trades into new TradesList instances keyed by currency, instrument type or market.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

namespace PortfolioManager.BusinessModel
{
  public partial class TradesList : FilterableBusinessModelList<TradeBase>
  {
    /// <summary>
    /// Assigns every deferred statistic field and property in one pass; each lambda reads
    /// this.BusinessModels when the DeferredValue evaluates it, not when it is constructed here.
    /// </summary>
    private void InitializeStatistics()
    {
      // Fetched once and captured by the inline linking lambdas below, so every subscription is
      // made on this same links object.
      PropertyChangedLinker.PropertyChangedLinks links = GetPropertyChangedLinks();
      // Ties this list's Count to the count of its BusinessModels; several averages and
      // percentages below divide by Count.
      links.SubscribeLazy<TradesList, int, int>(this, t => t.BusinessModels.Count, () => Count);
      // Date span of all buy dates: the range starts with both ends null and is extended by each
      // trade's BuyDateTime, so with no trades it stays (null, null).
      TradeSummary = new DeferredValue<IDateRange>(() =>
      {
        DateRange range = new DateRange(null, null);
        foreach (TradeBase t in this.BusinessModels)
          range.ExtendRange(false, new DateTime[] { t.BuyDateTime });
        return range;
      }, null, () => links.SubscribeLazy<TradesList, DateTime, IDateRange>(this, t => EnumerableExtensions.Reduce(t.BusinessModels).BuyDateTime, () => TradeSummary.Reset(), () => BuyDateTimeRange));
      // Same construction as the buy range, but over SelectedSellDateTime; its links are
      // registered by RegisterSellDateRangeLink instead of an inline lambda.
      sellDateTimeRange = new DeferredValue<IDateRange>(() =>
      {
        DateRange range = new DateRange(null, null);
        foreach (TradeBase t in this.BusinessModels)
          range.ExtendRange(false, new DateTime[] { t.SelectedSellDateTime });
        return range;
      }, null, RegisterSellDateRangeLink);
      breakEvenTradesCount = new DeferredValue<int>(CountBreakEvenTrades, null, RegisterBreakEvenCountLink);
      // Counts trades whose ProfitLossWithIncome is exactly zero; a null value compares false with
      // 0, so trades without a value are not counted.
      breakEvenWithIncomeTradesCount = new DeferredValue<int>(() =>
      {
        int ret = 0;
        foreach (TradeBase t in this.BusinessModels)
        {
          decimal? val = t.ProfitLossWithIncome.Value;
          if (val == 0)
            ret += 1;
        }
        return ret;
      }, null, LinkBreakEvenWithIncomeTradesCount);
      // Counts trades with ProfitLoss above zero; null values fail the comparison and are skipped.
      // For example, values +5, 0, -3 and null give 1.
      profitableTradesCount = new DeferredValue<int>(() =>
      {
        int ret = 0;
        foreach (TradeBase t in this.BusinessModels)
        {
          decimal? val = t.ProfitLoss.Value;
          if (val > 0)
            ret += 1;
        }
        return ret;
      }, null, LinkProfitableTradesCount);
      // Same strictly-positive count as above, but on ProfitLossWithIncome, so income can move a
      // trade between the break-even, profitable and losing counts.
      profitableWithIncomeTradesCount = new DeferredValue<int>(() =>
      {
        int ret = 0;
        foreach (TradeBase t in this.BusinessModels)
        {
          decimal? val = t.ProfitLossWithIncome.Value;
          if (val > 0)
            ret += 1;
        }
        return ret;
      }, null, LinkProfitableWithIncomeTradesCount);
      losingTradesCount = new DeferredValue<int>(CountLosingTrades, null, LinkLosingTradesCount);
      losingWithIncomeTradesCount = new DeferredValue<int>(CountLosingWithIncomeTrades, null, LinkLosingWithIncomeTradesCount);
      averageDaysHeld = new DeferredValue<decimal?>(ComputeAverageDaysHeld, null, LinkAverageDaysHeld);
      // Mean DaysHeld of trades whose ProfitLoss is exactly zero. For example, two such trades
      // held 10 and 20 days give 30 / 2 = 15.
      breakEvenAverageDaysHeld = new DeferredValue<decimal?>(() =>
      {
        // Days are summed as int and converted to decimal only for the division; resultCount
        // counts the matching trades, not all trades.
        int totalDaysHeld = 0, resultCount = 0;
        foreach (TradeBase bm in this.BusinessModels)
        {
          if (bm.ProfitLoss.Value == 0)
          {
            totalDaysHeld += bm.DaysHeld;
            resultCount += 1;
          }
        }
        // The division goes through AverageCalculator.SafeDivide because resultCount is zero when
        // no trade matches the filter.
        return AverageCalculator.SafeDivide(Convert.ToDecimal(totalDaysHeld), Convert.ToDecimal(resultCount));
      }, null, LinkBreakEvenAverageDaysHeld);
      // Same average as above, filtered on ProfitLossWithIncome equal to zero.
      breakEvenWithIncomeAverageDaysHeld = new DeferredValue<decimal?>(() =>
      {
        int totalDaysHeld = 0, resultCount = 0;
        foreach (TradeBase bm in this.BusinessModels)
        {
          if (bm.ProfitLossWithIncome.Value == 0)
          {
            totalDaysHeld += bm.DaysHeld;
            resultCount += 1;
          }
        }
        return AverageCalculator.SafeDivide(Convert.ToDecimal(totalDaysHeld), Convert.ToDecimal(resultCount));
      }, null, LinkBreakEvenWithIncomeAverageDaysHeld);
      // Average holding period of profitable trades (ProfitLoss > 0). For example, trades held 4
      // and 8 days give 12 / 2 = 6.
      profitableAverageDaysHeld = new DeferredValue<decimal?>(() =>
      {
        int totalDaysHeld = 0, resultCount = 0;
        foreach (TradeBase bm in this.BusinessModels)
        {
          if (bm.ProfitLoss.Value > 0)
          {
            totalDaysHeld += bm.DaysHeld;
            resultCount += 1;
          }
        }
        return AverageCalculator.SafeDivide(Convert.ToDecimal(totalDaysHeld), Convert.ToDecimal(resultCount));
      }, null, LinkProfitableAverageDaysHeld);
      // Average holding period of trades profitable once income is included (ProfitLossWithIncome
      // > 0).
      profitableWithIncomeAverageDaysHeld = new DeferredValue<decimal?>(() =>
      {
        int totalDaysHeld = 0, resultCount = 0;
        foreach (TradeBase bm in this.BusinessModels)
        {
          if (bm.ProfitLossWithIncome.Value > 0)
          {
            totalDaysHeld += bm.DaysHeld;
            resultCount += 1;
          }
        }
        return AverageCalculator.SafeDivide(Convert.ToDecimal(totalDaysHeld), Convert.ToDecimal(resultCount));
      }, null, LinkProfitableWithIncomeAverageDaysHeld);
      TotalDividends = new DeferredValue<decimal?>(ComputeLosingAverageDaysHeld, null, LinkLosingAverageDaysHeld);
      losingWithIncomeAverageDaysHeld = new DeferredValue<decimal?>(ComputeLosingWithIncomeAverageDaysHeld, null, LinkLosingWithIncomeAverageDaysHeld);
      MarketValue = new DeferredValue<Money>(ComputeNetLiquidationValue, null, LinkNetLiquidationValue);
      // Sums, per trade, the margin converted at the buy date plus either the actual profit/loss
      // or the profit/loss at stop-loss, both converted at the sell date.
      stopLossNetLiquidationValue = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
        {
          Money margin = BusinessModelState.CurrencyConverter.Convert(t.InitialMargin, BaseCurrency, t.BuyDateTime);
          // Trades with no initial stop-loss have no stop level to value, so their actual
          // ProfitLoss is used. For example, margin 1000 and P/L +150 contributes 1150.
          if (t.InitialStopLossType == InitialStopLossOrTargetType.None)
          {
            Money profitLoss = BusinessModelState.CurrencyConverter.Convert(t.ProfitLoss, BaseCurrency, t.SelectedSellDateTime);
            ret += margin + profitLoss;
          }
          else
          {
            // With a stop-loss set, the stop-loss outcome is used instead. For example, margin
            // 1000 and stop-loss P/L -200 contributes 800.
            Money atStopLoss = BusinessModelState.CurrencyConverter.Convert(t.ProfitLossAtStopLoss, BaseCurrency, t.SelectedSellDateTime);
            ret += margin + atStopLoss;
          }
        }
        return ret;
      }, null, LinkStopLossNetLiquidation);
      targetNetLiquidationValue = new DeferredValue<Money>(CalculateNetLiquidationValue, null, LinkTargetNetLiquidation);
      totalBuyNetAmount = new DeferredValue<Money>(CalculateTotalBuyNetAmount, null, LinkTotalBuyNetAmount);
      totalSellNetAmount = new DeferredValue<Money>(CalculateTotalSellNetAmount, null, LinkTotalSellNetAmount);
      // Total initial market exposure, each trade converted at its buy date; starting from a zero
      // Money keeps the sum in BaseCurrency even when there are no trades.
      totalInitialMarketExposure = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          ret += BusinessModelState.CurrencyConverter.Convert(t.InitialMarketExposure, BaseCurrency, t.BuyDateTime);
        return ret;
      }, null, LinkTotalInitialMarketExposure);
      // Mean exposure as total divided by Count. For example, a total of 3000 over 3 trades gives
      // 1000.
      averageInitialMarketExposure = new DeferredValue<Money>(() => this.TotalInitialMarketExposure / this.Count, null, LinkAverageInitialMarketExposure);
      smallestInitialMarketExposure = new DeferredValue<Money>(CalculateSmallestInitialMarketExposure, null, LinkSmallestInitialMarketExposure);
      // Largest initial exposure in BaseCurrency. With no trades the result is the
      // Money(BaseCurrency) created below, never a trade's value.
      largestInitialMarketExposure = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency);
        // The first flag makes the first trade's exposure the starting maximum, so the initial
        // Money is never compared against real exposures.
        bool first = true;
        foreach (TradeBase t in this.BusinessModels)
        {
          Money exposure = BusinessModelState.CurrencyConverter.Convert(t.InitialMarketExposure, BaseCurrency, t.BuyDateTime);
          if (first)
          {
            ret = exposure;
            first = false;
          }
          else if ((decimal)exposure > (decimal)ret)
            ret = exposure;
        }
        return ret;
      }, null, BindLargestInitialMarketExposure);
      totalFinalMarketExposure = new DeferredValue<Money>(ComputeTotalFinalMarketExposure, null, BindTotalFinalMarketExposure);
      averageFinalMarketExposure = new DeferredValue<Money>(ComputeAverageFinalMarketExposure, null, BindAverageFinalMarketExposure);
      TaxTotal = new DeferredValue<Money>(ComputeSmallestFinalMarketExposure, null, BindSmallestFinalMarketExposure);
      AccruedInterest = new DeferredValue<Money>(ComputeLargestFinalMarketExposure, null, BindLargestFinalMarketExposure);
      FxGain = new DeferredValue<Money>(ComputeTotalInitialMargin, null, BindTotalInitialMargin);
      // Sums each trade's InitialMarginWithCosts converted at its buy date;
      // averageInitialMarginWithCosts below divides the TotalInitialMarginWithCosts property by
      // Count.
      FxLoss = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          ret += BusinessModelState.CurrencyConverter.Convert(t.InitialMarginWithCosts, BaseCurrency, t.BuyDateTime);
        return ret;
      }, null, BindTotalInitialMarginWithCosts);
      averageInitialMarginWithCosts = new DeferredValue<Money>(() => this.TotalInitialMarginWithCosts / this.Count, null, BindAverageInitialMarginWithCosts);
      RealizedLoss = new DeferredValue<Money>(ComputeSmallestInitialMarginWithCosts, null, BindSmallestInitialMarginWithCosts);
      UnrealizedProfit = new DeferredValue<Money>(ComputeLargestInitialMarginWithCosts, null, BindLargestInitialMarginWithCosts);
      // Sum of every trade's ProfitLoss in BaseCurrency, converted at each trade's selected sell
      // date.
      TotalProfitLossNotifier = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          ret += BusinessModelState.CurrencyConverter.Convert(t.ProfitLoss, BaseCurrency, t.SelectedSellDateTime);
        return ret;
      }, null, LinkTotalProfitLoss);
      // Same sum as above, but over ProfitLossWithIncome.
      OpenPositionValue = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          ret += BusinessModelState.CurrencyConverter.Convert(t.ProfitLossWithIncome, BaseCurrency, t.SelectedSellDateTime);
        return ret;
      }, null, LinkTotalProfitLossWithIncome);
      // Adds only trades with ProfitLoss strictly above zero. For example, P/L +100, -40 and +30
      // gives 130.
      ClosedPositionValue = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          if (t.ProfitLoss.Value > 0)
            ret += BusinessModelState.CurrencyConverter.Convert(t.ProfitLoss, BaseCurrency, t.SelectedSellDateTime);
        return ret;
      }, null, LinkTotalProfit);
      // Positive-only sum as above, filtered and summed on ProfitLossWithIncome.
      totalProfitWithIncome = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          if (t.ProfitLossWithIncome.Value > 0)
            ret += BusinessModelState.CurrencyConverter.Convert(t.ProfitLossWithIncome, BaseCurrency, t.SelectedSellDateTime);
        return ret;
      }, null, LinkTotalProfitWithIncome);
      // Adds only trades with negative ProfitLoss, so the result is zero or negative. For example,
      // +100, -40 and -60 gives -100.
      AverageBuyPrice = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          if (t.ProfitLoss.Value < 0)
            ret += BusinessModelState.CurrencyConverter.Convert(t.ProfitLoss, BaseCurrency, t.SelectedSellDateTime);
        return ret;
      }, null, LinkTotalLoss);
      AverageSellPrice = new DeferredValue<Money>(ComputeTotalLossWithIncome, null, LinkTotalLossWithIncome);
      // Sums each trade's TotalNetIncomeAmount, converted at the sell date rather than the buy
      // date.
      OpeningCost = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          ret += BusinessModelState.CurrencyConverter.Convert(t.TotalNetIncomeAmount, BaseCurrency, t.SelectedSellDateTime);
        return ret;
      }, null, LinkTotalNetIncomeAmount);
      AverageProfitLossNotifier = new DeferredValue<Money>(ComputeAverageProfitLoss, null, LinkAverageProfitLoss);
      AverageProfitLossWithIncomeNotifier = new DeferredValue<Money>(ComputeAverageProfitLossWithIncome, null, LinkAverageProfitLossWithIncome);
      // TotalLoss divided by LosingTradesCount. For example, -100 over 2 losing trades gives -50.
      AverageLossNotifier = new DeferredValue<Money>(() => this.TotalLoss / this.LosingTradesCount, null, LinkAverageLoss);
      AverageLossWithIncomeNotifier = new DeferredValue<Money>(ComputeAverageLossWithIncome, null, LinkAverageLossWithIncome);
      ExchangeCost = new DeferredValue<Money>(ComputeAverageProfit, null, LinkAverageProfit);
      // TotalProfitWithIncome divided by ProfitableWithIncomeTradesCount, so only trades
      // profitable with income are averaged.
      WithholdingTax = new DeferredValue<Money>(() => this.TotalProfitWithIncome / this.ProfitableWithIncomeTradesCount, null, LinkAverageProfitWithIncome);
      ReturnOnCost = new DeferredValue<decimal?>(ComputeAveragePercentProfitLoss, null, LinkAveragePercentProfitLoss);
      ReturnOnValue = new DeferredValue<decimal?>(ComputeAveragePercentProfitLossWithIncome, null, LinkAveragePercentProfitLossWithIncome);
      DividendYield = new DeferredValue<decimal?>(ComputeAveragePercentLoss, null, LinkAveragePercentLoss);
      // Mean of the negative PercentProfitLossWithIncome values. Null percentages fail the < 0
      // test and are excluded from both the sum and the count.
      CashYield = new DeferredValue<decimal?>(() =>
      {
        decimal? val = decimal.Zero;
        int count = 0;
        foreach (TradeBase t in this.BusinessModels)
        {
          if (t.PercentProfitLossWithIncome < 0)
          {
            val = val + t.PercentProfitLossWithIncome;
            count += 1;
          }
        }
        // For example, -0.1 and -0.3 give -0.4 / 2 = -0.2; with no losing trades count is zero and
        // the division goes to SafeDivide.
        return AverageCalculator.SafeDivide(val, count);
      }, null, LinkAveragePercentLossWithIncome);
      TotalReturnRate = new DeferredValue<decimal?>(ComputeAveragePercentProfit, null, LinkAveragePercentProfit);
      RealizedReturnRate = new DeferredValue<decimal?>(ComputeAveragePercentProfitWithIncome, null, LinkAveragePercentProfitWithIncome);
      // Annualizes TotalPercentProfitLoss over the span from the earliest buy start to the sell
      // range's end. Without both dates the result is null.
      UnrealizedReturnRate = new DeferredValue<decimal?>(() =>
      {
        if (this.BuyDateTimeRange.StartDate.HasValue && this.SellDateTimeRange.EndDate.HasValue)
          return MathHelpers.InvokeOrFallback<decimal>(() =>
          {
            // The span is measured in days as a double and converted to decimal for the exponent
            // 365 / totalDays.
            double totalDays = (this.SellDateTimeRange.EndDate.Value - this.BuyDateTimeRange.StartDate.Value).TotalDays;
            if (this.TotalPercentProfitLoss.HasValue)
              return AverageCalculator.SafePow(1 + this.TotalPercentProfitLoss.Value, 365 / Convert.ToDecimal(totalDays)) - 1;
            return null;
          }, null);
        return null;
      }, null, LinkAnnualizedPercentProfitLoss);
      WeightedAverageCost = new DeferredValue<decimal?>(ComputeAnnualizedPercentProfitLossLazy, null, LinkAnnualizedPercentProfitLoss2);
      WeightedAverageValue = new DeferredValue<decimal?>(ComputeTotalPercentProfitLoss, null, LinkTotalPercentProfitLoss);
      // Total profit/loss with income as a fraction of total initial margin with costs. For
      // example, 500 over 10000 gives 0.05.
      MaxDrawdown = new DeferredValue<decimal?>(() => AverageCalculator.SafeDivide(this.TotalProfitLossWithIncome.Value, this.TotalInitialMarginWithCosts.Value), null, LinkPercentProfitLossWithIncome);
      PeakValue = new DeferredValue<decimal?>(ComputePercentProfitable, null, LinkPercentProfitable);
      // Share of trades profitable with income. For example, 3 of 4 trades gives 0.75; SafeDivide
      // covers an empty list.
      TroughValue = new DeferredValue<decimal?>(() => AverageCalculator.SafeDivide(Convert.ToDecimal(ProfitableWithIncomeTradesCount), Convert.ToDecimal(Count)), null, LinkPercentProfitableWithIncome);
      // Share of losing trades, LosingTradesCount over Count.
      BreakEvenPrice = new DeferredValue<decimal?>(() => AverageCalculator.SafeDivide(Convert.ToDecimal(LosingTradesCount), Convert.ToDecimal(Count)), null, LinkPercentLosing);
      TargetPrice = new DeferredValue<decimal?>(ComputePercentLosingWithIncome, null, LinkPercentLosingWithIncome);
      OpenTickerTrades = new DeferredValue<ResultList<Tuple<TickerBase, TradeBase>>>(GetTenBestByPercentProfitLoss, null, LinkTenBestByPercentProfitLoss);
      ClosedTickerTrades = new DeferredValue<ResultList<Tuple<TickerBase, TradeBase>>>(GetTenWorstByPercentProfitLoss, null, LinkTenWorstByPercentProfitLoss);
      // Top ten trades ranked by ProfitLoss, cast to decimal? so TakeHighestTrades receives a
      // nullable key; the next line takes the ten lowest.
      tenBestByProfitLoss = new DeferredValue<ResultList<Tuple<TickerBase, TradeBase>>>(() => TakeHighestTrades(10, t => (decimal?)t.ProfitLoss), null, LinkTenBestByProfitLoss);
      PartialTickerTrades = new DeferredValue<ResultList<Tuple<TickerBase, TradeBase>>>(() => TakeLowestTrades(10, t => (decimal?)t.ProfitLoss), null, LinkTenWorstByProfitLoss);

      TradesByInstrumentType = new DeferredValue<Dictionary<PortfolioManager.DatabaseModel.InstrumentType, TradesList>>(GetGroupedByInstrumentType, null, LinkGroupedByInstrumentType);
      // Splits the trades by the base currency of their buy conversion rate and builds one
      // sub-list per currency.
      TradesByCurrency = new DeferredValue<Dictionary<Currency, TradesList>>(() =>
      {
        PropertyDependencyTree<Currency, TradeBase> caching = new PropertyDependencyTree<Currency, TradeBase>();
        Dictionary<Currency, TradesList> ret = new Dictionary<Currency, TradesList>();
        foreach (TradeBase tb in this.BusinessModels)
          caching.AppendToCollection(tb.BuyCurrencyConversionRate.BaseCurrency, tb);
        foreach (KeyValuePair<Currency, IReadOnlyCollection<TradeBase>> kvp in caching)
          ret.Add(kvp.Key, new TradesList(this.BusinessModelState, kvp.Key, kvp.Value));
        return ret;
      }, null, LinkGroupedByCurrency);
      TradesByMarket = new DeferredValue<Dictionary<Market, TradesList>>(GetGroupedByMarket, null, LinkGroupedByMarket);
      // Allocation percentages per instrument type, computed by RelativeInitialMarginWithCosts
      // from the GroupedByInstrumentType dictionary.
      ReturnRateByInstrumentType = new DeferredValue<Dictionary<PortfolioManager.DatabaseModel.InstrumentType, decimal?>>(() => RelativeInitialMarginWithCosts<PortfolioManager.DatabaseModel.InstrumentType>(GroupedByInstrumentType), null, LinkAssetInitialMarginWithCostsAllocationPercentByInstrumentType);
      ReturnRateByCurrency = new DeferredValue<Dictionary<Currency, decimal?>>(GetAssetInitialMarginWithCostsAllocationPercentByCurrency, null, LinkAssetInitialMarginWithCostsAllocationPercentByCurrency);
      ReturnRateByMarket = new DeferredValue<Dictionary<Market, decimal?>>(GetAssetInitialMarginWithCostsAllocationPercentByMarket, null, LinkAssetInitialMarginWithCostsAllocationPercentByMarket);
      CostByInstrumentType = new DeferredValue<Dictionary<PortfolioManager.DatabaseModel.InstrumentType, decimal?>>(GetAssetMarketExposureAllocationPercentByInstrumentType, null, LinkAssetMarketExposureAllocationPercentByInstrumentType);
      CostByCurrency = new DeferredValue<Dictionary<Currency, decimal?>>(GetAssetMarketExposureAllocationPercentByCurrency, null, LinkAssetMarketExposureAllocationPercentByCurrency);
      CostByMarket = new DeferredValue<Dictionary<Market, decimal?>>(GetAssetMarketExposureAllocationPercentByMarket, null, LinkAssetMarketExposureAllocationPercentByMarket);
      // Initial margin with costs per group key; the three lines differ only in which grouped
      // dictionary they read.
      GainByInstrumentType = new DeferredValue<Dictionary<PortfolioManager.DatabaseModel.InstrumentType, Money>>(() => InitialMarginWithCostsByKey<PortfolioManager.DatabaseModel.InstrumentType>(GroupedByInstrumentType), null, LinkAssetInitialMarginWithCostsAllocationAmountByInstrumentType);
      GainByCurrency = new DeferredValue<Dictionary<Currency, Money>>(() => InitialMarginWithCostsByKey<Currency>(GroupedByCurrency), null, LinkInitialMarginWithCostsByCurrency);
      GainByMarket = new DeferredValue<Dictionary<Market, Money>>(() => InitialMarginWithCostsByKey<Market>(GroupedByMarket), null, LinkInitialMarginWithCostsByMarket);
      // Sell net amounts per instrument type, taken from the same grouping by SellNetAmountsByKey.
      marketExposureByInstrumentType = new DeferredValue<Dictionary<PortfolioManager.DatabaseModel.InstrumentType, Money>>(() => SellNetAmountsByKey<PortfolioManager.DatabaseModel.InstrumentType>(GroupedByInstrumentType), null, LinkMarketExposureByInstrumentType);
      LossByCurrency = new DeferredValue<Dictionary<Currency, Money>>(CreateCurrencyMoneyMap, null, LinkMarketExposureByCurrency);
      LossByMarket = new DeferredValue<Dictionary<Market, Money>>(CreateMarketExposureMap, null, LinkMarketExposureByMarket);
      ProfitShare = new DeferredValue<Money>(GetAverageBuyTradeExpenseAmount, null, LinkAverageBuyTradeExpenseAmount);
      // Total buy-side trade expenses in trade currency, converted to BaseCurrency at each trade's
      // buy date.
      LossShare = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          ret += BusinessModelState.CurrencyConverter.Convert(t.BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, BaseCurrency, t.BuyDateTime);
        return ret;
      }, null, LinkTotalBuyTradeExpenseAmount);
      // Buy-side brokerage expenses only; the buy margin and other-expense totals are computed
      // separately.
      ReserveAmount = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          ret += BusinessModelState.CurrencyConverter.Convert(t.BuyTradeExpenses.TotalBrokerageTradeExpenseAmountInTradeCurrency, BaseCurrency, t.BuyDateTime);
        return ret;
      }, null, LinkTotalBuyBrokerageTradeExpenseAmount);
      PendingAmount = new DeferredValue<Money>(ComputeTotalBuyMarginTradeExpenseAmount, null, LinkTotalBuyMarginTradeExpenseAmount);
      // Buy-side other expenses, converted at the buy date like the other buy-side amounts.
      ReceivableAmount = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          ret += BusinessModelState.CurrencyConverter.Convert(t.BuyTradeExpenses.TotalOtherTradeExpenseAmountInTradeCurrency, BaseCurrency, t.BuyDateTime);
        return ret;
      }, null, LinkTotalBuyOtherTradeExpenseAmount);
      // TotalSellTradeExpenseAmount divided by Count, giving the average sell-side expense per
      // trade.
      PayableAmount = new DeferredValue<Money>(() => this.TotalSellTradeExpenseAmount / Count, null, LinkAverageSellTradeExpenseAmount);
      AdjustedCost = new DeferredValue<Money>(ComputeTotalSellTradeExpenseAmount, null, LinkTotalSellTradeExpenseAmount);
      AdjustedValue = new DeferredValue<Money>(CalculateSellBrokerageTradeExpense, null, LinkTotalSellBrokerageTradeExpenseAmount);
      // Sell-side margin expenses, converted at each trade's selected sell date because they arise
      // on the sell.
      CarryForwardCost = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          ret += BusinessModelState.CurrencyConverter.Convert(t.SelectedSellTradeExpenses.TotalMarginTradeExpenseAmountInTradeCurrency, BaseCurrency, t.SelectedSellDateTime);
        return ret;
      }, null, LinkTotalSellMarginTradeExpenseAmount);
      // Sell-side other expenses, also converted at the sell date.
      totalSellOtherTradeExpenseAmount = new DeferredValue<Money>(() =>
      {
        Money ret = new Money(BaseCurrency, decimal.Zero);
        foreach (TradeBase t in this.BusinessModels)
          ret += BusinessModelState.CurrencyConverter.Convert(t.SelectedSellTradeExpenses.TotalOtherTradeExpenseAmountInTradeCurrency, BaseCurrency, t.SelectedSellDateTime);
        return ret;
      }, null, LinkTotalSellOtherTradeExpenseAmount);
      // Combines buy and sell brokerage totals. For example, 20 on buys plus 15 on sells gives 35;
      // the next two lines do the same for margin and other expenses.
      ImpliedCost = new DeferredValue<Money>(() => TotalBuyBrokerageTradeExpenseAmount + TotalSellBrokerageTradeExpenseAmount, null, LinkTotalBrokerageTradeExpenseAmount);
      ImpliedValue = new DeferredValue<Money>(() => TotalBuyMarginTradeExpenseAmount + TotalSellMarginTradeExpenseAmount, null, LinkTotalMarginTradeExpenseAmount);
      SettledAmount = new DeferredValue<Money>(() => TotalBuyOtherTradeExpenseAmount + TotalSellOtherTradeExpenseAmount, null, LinkTotalOtherTradeExpenseAmount);
      UnsettledAmount = new DeferredValue<Money>(SumTradeExpenseAmount, null, LinkTotalTradeExpenseAmount);
      OpenPositionCount = new DeferredValue<int>(CountPositionsWithStopLoss, null, LinkNumberOfPositionsWithStopLoss);
      // Counts trades whose InitialStopLossType is None. For example, 2 such trades out of 5 gives
      // 2.
      ClosedPositionCount = new DeferredValue<int>(() =>
      {
        int i = 0;
        foreach (TradeBase bm in this.BusinessModels)
          if (bm.InitialStopLossType == InitialStopLossOrTargetType.None)
            i++;
        return i;
      }, null, LinkNumberOfPositionsWithoutStopLoss);
      PartialPositionCount = new DeferredValue<int>(CountPositionsWithTarget, null, LinkNumberOfPositionsWithTarget);
      // Counts trades whose TargetType is None, mirroring the stop-loss count above.
      ActivePositionCount = new DeferredValue<int>(() =>
      {
        int i = 0;
        foreach (TradeBase bm in this.BusinessModels)
          if (bm.TargetType == InitialStopLossOrTargetType.None)
            i++;
        return i;
      }, null, LinkNumberOfPositionsWithoutTarget);
      // The risk and expectancy figures are built by named methods, each paired with its own
      // linking callback.
      ReserveTotal = new DeferredValue<Money>(CalculateTotalOriginalRisk, null, LinkTotalOriginalRisk);
      PendingTotal = new DeferredValue<Money>(ComputeTotalValueAtRisk, null, LinkTotalValueAtRisk);
      averageOriginalRisk = new DeferredValue<Money>(ComputeAverageOriginalRisk, null, LinkAverageOriginalRisk);
      PayableTotal = new DeferredValue<Money>(ComputeAverageValueAtRisk, null, LinkAverageValueAtRisk);
      NetCashFlow = new DeferredValue<decimal?>(ComputeAverageRiskToRewardRatio, null, LinkAverageRiskToRewardRatio);
      expectancyRatio = new DeferredValue<decimal?>(ComputeExpectancyRatio, null, LinkExpectancyRatio);
    }
  }
}
