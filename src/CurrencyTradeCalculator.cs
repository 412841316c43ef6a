using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;

/// <summary>
/// Profit figures are converted from the trade's own money into the target currency at the trade's
/// selected sell time.
/// </summary>
public abstract class CurrencyTradeCalculator<TOrder> : TradePerformanceCalculator<TOrder, Money>
   where TOrder: class
{
   private readonly Currency targetCurrency;

   protected CurrencyTradeCalculator(
      BusinessModelStateImpl data,
      TradesList trades,
      TickerQuotesType quoteType,
      QuoteFieldType quoteField,
      Currency currency,
      DateRange period)
      : base(data, trades, quoteType, quoteField, period)
   {
      targetCurrency = currency;
   }

   protected Currency GetCurrency()
   {
      return targetCurrency;
   }

   protected override double ComputeTickerValue(TradeBase trade)
   {
      Money currency = __nd90585d7afcada417339cfa3(trade);
      return System.Convert.ToDouble(GetBusinessModelState().CurrencyConverter.__n1847cd107006cd60556c8a76(currency, GetCurrency(), trade.SelectedSellDateTime).Value);
   }

   protected override double ComputeRealValue(TradeBase trade)
   {
      Money currency = __nd90585d7afcada417339cfa3(trade);
      return System.Convert.ToDouble(GetBusinessModelState().CurrencyConverter.__n1847cd107006cd60556c8a76(currency, GetCurrency(), trade.SelectedSellDateTime).Value);
   }
}
