/*
 * Computes money aggregates over the trades in this list, with most amounts converted into
 * BaseCurrency before they are combined. Each Calculate method walks BusinessModels and converts
 * amounts at the trade's BuyDateTime or SelectedSellDateTime. Each Link method subscribes to a
 * property reduced across all trades and resets the matching cached value, naming the public
 * property that depends on it. The average is linked to TotalInitialMarketExposure and Count
 * rather than to the trades, so it is refreshed through the total.
 */
using PortfolioManager.Model;
using PortfolioManager.Model.Broker;
using PortfolioManager.Model.Currencies;
using PortfolioManager.Util;

namespace PortfolioManager.BusinessModel
{
  public partial class TradesList : FilterableBusinessModelList<TradeBase>
  {
    /// <summary>
    /// Three subscriptions reset the cached stop-loss net liquidation value when any trade's
    /// InitialMargin, ProfitLossAtStopLoss or ProfitLoss changes, with
    /// NetLiquidationValueAtStopLoss given as the dependent property.
    /// </summary>
    private void LinkStopLossNetLiquidation()
    {
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.BusinessModels.Reduce().InitialMargin, OnStopLossInitialMarginChanged,
        () => NetLiquidationValueAtStopLoss);
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.BusinessModels.Reduce().ProfitLossAtStopLoss, OnStopLossProfitLossChanged,
        () => NetLiquidationValueAtStopLoss);
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.BusinessModels.Reduce().ProfitLoss, OnStopLossProfitChanged,
        () => NetLiquidationValueAtStopLoss);
    }

    private void OnStopLossInitialMarginChanged()
    {
      stopLossNetLiquidationValue.Reset();
    }

    private void OnStopLossProfitLossChanged()
    {
      stopLossNetLiquidationValue.Reset();
    }

    private void OnStopLossProfitChanged()
    {
      stopLossNetLiquidationValue.Reset();
    }

    /// <summary>
    /// Adds each trade's initial margin, converted at its buy date, to its profit or loss,
    /// converted at its selected sell date. For example, a margin of 1000 and a target profit of
    /// 200 add 1200 to the total. An empty list yields zero in BaseCurrency.
    /// </summary>
    private Money CalculateNetLiquidationValue()
    {
      var netLiquidationValue = new Money(BaseCurrency, 0M);
      foreach (var tradeBase in BusinessModels)
      {
        var initialMargin = BusinessModelState.CurrencyConverter.Convert(tradeBase.InitialMargin, BaseCurrency, tradeBase.BuyDateTime);
        // Trades without a target contribute their current ProfitLoss. Trades with any other
        // TargetType contribute ProfitLossAtTarget instead.
        var profitLoss = tradeBase.TargetType == PortfolioManager.DatabaseModel.InitialStopLossOrTargetType.None
          ? BusinessModelState.CurrencyConverter.Convert(tradeBase.ProfitLoss, BaseCurrency, tradeBase.SelectedSellDateTime)
          : BusinessModelState.CurrencyConverter.Convert(tradeBase.ProfitLossAtTarget, BaseCurrency, tradeBase.SelectedSellDateTime);
        netLiquidationValue += initialMargin + profitLoss;
      }

      return netLiquidationValue;
    }

    /// <summary>
    /// Mirrors the stop-loss links for the target value. The ProfitLossAtTarget subscription resets
    /// through an inline lambda, with the same effect as the named handlers.
    /// </summary>
    private void LinkTargetNetLiquidation()
    {
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.BusinessModels.Reduce().InitialMargin, OnTargetInitialMarginChanged,
        () => NetLiquidationValueAtTarget);
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.BusinessModels.Reduce().ProfitLossAtTarget, () => targetNetLiquidationValue.Reset(),
        () => NetLiquidationValueAtTarget);
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.BusinessModels.Reduce().ProfitLoss, OnTargetProfitLossChanged,
        () => NetLiquidationValueAtTarget);
    }

    private void OnTargetInitialMarginChanged()
    {
      targetNetLiquidationValue.Reset();
    }

    private void OnTargetProfitLossChanged()
    {
      targetNetLiquidationValue.Reset();
    }

    /// <summary>
    /// Converts each buy net amount at its BuyDateTime, so a trade's figure does not shift with
    /// later exchange rates. An empty list yields zero.
    /// </summary>
    private Money CalculateTotalBuyNetAmount()
    {
      var totalBuyNetAmount = new Money(BaseCurrency, 0M);
      foreach (var tradeBase in BusinessModels)
      {
        totalBuyNetAmount += BusinessModelState.CurrencyConverter.Convert(tradeBase.BuyNetAmount, BaseCurrency, tradeBase.BuyDateTime);
      }

      return totalBuyNetAmount;
    }

    private void LinkTotalBuyNetAmount()
    {
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.BusinessModels.Reduce().BuyNetAmount, () => totalBuyNetAmount.Reset(),
        () => TotalBuyNetAmount);
    }

    /// <summary>
    /// Converts sell amounts at SelectedSellDateTime, unlike buy amounts, which are converted at
    /// the buy date.
    /// </summary>
    private Money CalculateTotalSellNetAmount()
    {
      var totalSellNetAmount = new Money(BaseCurrency, 0M);
      foreach (var tradeBase in BusinessModels)
      {
        totalSellNetAmount += BusinessModelState.CurrencyConverter.Convert(tradeBase.SellNetAmount, BaseCurrency, tradeBase.SelectedSellDateTime);
      }

      return totalSellNetAmount;
    }

    private void LinkTotalSellNetAmount()
    {
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.BusinessModels.Reduce().SellNetAmount, () => totalSellNetAmount.Reset(),
        () => TotalSellNetAmount);
    }

    /// <summary>
    /// Converts each trade's exposure at its buy date and sums the results, starting from zero in
    /// BaseCurrency.
    /// </summary>
    private Money CalculateTotalInitialMarketExposure()
    {
      var totalInitMarketExposure = new Money(BaseCurrency, 0M);
      foreach (var tradeBase in BusinessModels)
      {
        totalInitMarketExposure += BusinessModelState.CurrencyConverter.Convert(tradeBase.InitialMarketExposure, BaseCurrency, tradeBase.BuyDateTime);
      }

      return totalInitMarketExposure;
    }

    private void LinkTotalInitialMarketExposure()
    {
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.BusinessModels.Reduce().InitialMarketExposure, () => totalInitialMarketExposure.Reset(),
        () => TotalInitialMarketExposure);
    }

    /// <summary>
    /// Divides the cached total by the number of trades. For example, a total of 3000 over 3 trades
    /// gives 1000.
    /// </summary>
    private Money CalculateAverageInitialMarketExposure()
    {
      return TotalInitialMarketExposure / Count;
    }

    /// <summary>
    /// A trade change reaches the average only through the total's own reset, so both subscriptions
    /// are needed to keep the average current.
    /// </summary>
    private void LinkAverageInitialMarketExposure()
    {
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.TotalInitialMarketExposure, () => averageInitialMarketExposure.Reset(),
        () => AverageInitialMarketExposure);
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.Count, () => averageInitialMarketExposure.Reset(),
        () => AverageInitialMarketExposure);
    }

    /// <summary>
    /// The first trade seeds the minimum, so it works for any values, including negatives. With no
    /// trades, the empty Money(BaseCurrency) is returned. For example, exposures of 500, 200 and
    /// 300 give 200.
    /// </summary>
    private Money CalculateSmallestInitialMarketExposure()
    {
      var smallestInitialMarketExposureValue = new Money(BaseCurrency);
      Money curInitialMarketExposure;
      var isFirstTime = true;
      foreach (var tradeBase in BusinessModels)
      {
        curInitialMarketExposure = BusinessModelState.CurrencyConverter.Convert(tradeBase.InitialMarketExposure, BaseCurrency, tradeBase.BuyDateTime);
        if (isFirstTime)
        {
          smallestInitialMarketExposureValue = curInitialMarketExposure;
          isFirstTime = false;
        }
        else if ((decimal)curInitialMarketExposure < (decimal)smallestInitialMarketExposureValue)
        {
          smallestInitialMarketExposureValue = curInitialMarketExposure;
        }
      }

      return smallestInitialMarketExposureValue;
    }

    /// <summary>
    /// Resets the cached minimum whenever any trade's InitialMarketExposure changes.
    /// </summary>
    private void LinkSmallestInitialMarketExposure()
    {
      GetPropertyChangedLinks().SubscribeLazy(this, _ => _.BusinessModels.Reduce().InitialMarketExposure, () => smallestInitialMarketExposure.Reset(),
        () => SmallestInitialMarketExposure);
    }

    /// <summary>
    /// Works the same way as the smallest-exposure scan, with the comparison reversed. For example,
    /// exposures of 500, 200 and 300 give 500. With no trades, the empty Money(BaseCurrency) is
    /// returned.
    /// </summary>
    private Money CalculateLargestInitialMarketExposure()
    {
      var largestInitialMarketExposure = new Money(BaseCurrency);
      Money curInitialMarketExposure;
      var isFirstTime = true;
      foreach (var tradeBase in BusinessModels)
      {
        curInitialMarketExposure = BusinessModelState.CurrencyConverter.Convert(tradeBase.InitialMarketExposure, BaseCurrency, tradeBase.BuyDateTime);
        if (isFirstTime)
        {
          largestInitialMarketExposure = curInitialMarketExposure;
          isFirstTime = false;
        }
        else if ((decimal)curInitialMarketExposure > (decimal)largestInitialMarketExposure)
        {
          largestInitialMarketExposure = curInitialMarketExposure;
        }
      }

      return largestInitialMarketExposure;
    }
  }
}
