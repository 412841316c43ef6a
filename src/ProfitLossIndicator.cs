/*
 * Reports drawdown as a percentage below the running peak of the summed values. The context's
 * Enabled flag marks the first sample, and that sample's total seeds the peak. Totals at or above
 * the peak give 0.
 */
using PortfolioManager.Core.Quote;
using PortfolioManager.Core;
using PortfolioManager.BusinessModel;
using System;
using System.Linq;

public sealed class ProfitLossIndicator : CurrencyTradeCalculator<ViewState>
{
    /// <summary>
    /// Positions are valued at the quotes' closing prices.
    /// </summary>
    public ProfitLossIndicator(BusinessModelStateImpl data, TradesList trades, TickerQuotesType quoteType, Currency currency, DateRange period)
        : base(data, trades, quoteType, QuoteFieldType.Close, currency, period)
    {
    }

    protected override ViewState CreateContext()
    {
        return new ViewState();
    }

    protected override double ComputeValue(ViewState data, DateTime time, double[] values)
    {
        double total = Enumerable.Sum(values);
        // While Enabled is set, the current total becomes the peak and Enabled is cleared, so only
        // the first sample seeds the peak. After that, the peak only rises.
        if (data.GetEnabled())
        {
            data.SetScale(total);
            data.SetEnabled(false);
        }
        else if (total > data.GetScale())
        {
            data.SetScale(total);
        }
        // For example, a peak of 200 and a total of 150 give a drawdown of 50, so the result is
        // 100 × 50 / 200 = 25.
        double drawdown = data.GetScale() - total;
        double drawdownPercent = 0d;
        if (drawdown > 0d)
        {
            // A peak of zero would divide by zero, so the result stays 0 in that case.
            if (data.GetScale() != 0d)
            {
                drawdownPercent = 100d * drawdown / data.GetScale();
            }
        }
        return drawdownPercent;
    }

    protected override Money SelectTradeValue(TradeBase trade)
    {
        // Trades are valued by their profit or loss, not by their notional amount.
        return trade.ProfitLoss;
    }
}
