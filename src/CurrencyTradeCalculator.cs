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
      Money currency = SelectTradeValue(trade);
      return System.Convert.ToDouble(GetBusinessModelState().CurrencyConverter.Convert(currency, GetCurrency(), trade.SelectedSellDateTime).Value);
   }

   protected override double ComputeRealValue(TradeBase trade)
   {
      Money currency = SelectTradeValue(trade);
      return System.Convert.ToDouble(GetBusinessModelState().CurrencyConverter.Convert(currency, GetCurrency(), trade.SelectedSellDateTime).Value);
   }
}
