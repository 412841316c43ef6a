using PortfolioManager.Core.Quote;
using PortfolioManager.Core;
using System;
using System.Linq;
using PortfolioManager.BusinessModel;

/// <summary>
/// Defines the <see cref="ProfitLossAggregator" />.
/// </summary>
/// <seealso cref="CurrencyTradeCalculator{DividendViewModel}" />
public sealed class ProfitLossAggregator
    : CurrencyTradeCalculator<DividendViewModel>
{
    /// <summary>
    /// Positions are valued at the quotes' closing prices.
    /// </summary>
    public ProfitLossAggregator(BusinessModelStateImpl data, TradesList trades, TickerQuotesType quoteType, Currency currency, DateRange period)
        : base(data, trades, quoteType, QuoteFieldType.Close, currency, period)
    {
    }

    #region Protected Members

    /// <summary>
    /// Creates the view model.
    /// </summary>
    /// <returns>The <see cref="DividendViewModel"/>.</returns>
    protected override DividendViewModel CreateContext()
    {
        return DividendViewModel.Create();
    }

    /// <summary>
    /// Computes the value as the sum of the given values.
    /// </summary>
    /// <param name="viewModel">The view model.</param>
    /// <param name="entryDate">The entry date.</param>
    /// <param name="xs">The xs.</param>
    /// <returns>The <see cref="double"/>.</returns>
    protected override double ComputeValue(DividendViewModel viewModel, DateTime entryDate, double[] xs)
    {
        // An empty array sums to 0. The view model and entry date have no effect on the result.
        return xs.Sum();
    }

    /// <summary>
    /// Gets the trade data.
    /// </summary>
    /// <param name="tradeBase">The trade base.</param>
    /// <returns>The <see cref="Money"/>.</returns>
    protected override Money SelectTradeValue(TradeBase tradeBase)
    {
        // The aggregated figure for each trade is its profit and loss, not any other amount.
        return tradeBase.ProfitLoss;
    }

    #endregion // Protected Members
}
