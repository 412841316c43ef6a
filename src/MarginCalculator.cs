/*
 * Computes position value and margin for four trade kinds from a quantity and a rate; each
 * leveraged ComputeMargin overload either charges a fixed amount per unit or scales its own
 * ComputeNotional by a factor.
 */
using PortfolioManager.DatabaseModel;

public sealed class MarginCalculator
{

    #region Share Contract Size 

    /// <summary>
    /// Example: quantity 2, rate 100, tick size 0.25 and tick value 12.5 give 2 × 100 × 0.25 × 12.5
    /// = 625.
    /// </summary>
    public static decimal ComputeNotional(OpenFuturesTradeObject trade, decimal dbHistRate, decimal marginOrQuantity)
    {
        return ((marginOrQuantity * dbHistRate) * trade.TickSize) * trade.TickValue;
    }
    public static decimal ComputeNotional(OpenForexTradeObject trade, decimal dbHistRate, decimal marginOrQuantity)
    {
        return ((marginOrQuantity * dbHistRate) * trade.LotSize);
    }
    public static decimal ComputeNotional(OpenShareMarginTradeObject trade, decimal dbHistRate, decimal marginOrQuantity)
    {
        return (marginOrQuantity * dbHistRate);
    }
    public static decimal ComputeNotional(OpenShareTradeObject trade, decimal dbHistRate, decimal marginOrQuantity)
    {
        return (marginOrQuantity * dbHistRate);
    }




    public static decimal ComputeMargin(OpenFuturesTradeObject trade, decimal dbHistRate, decimal quantity)
    {
        // Fixed margin ignores the rate: quantity 2 at 500 per contract is 1000; otherwise
        // LeverageOrMarginPerContract scales notional, so 625 at 0.1 gives 62.5.
        if (trade.IsFixedMargin)
        {
            return quantity * trade.LeverageOrMarginPerContract;
        }
        return ComputeNotional(trade, dbHistRate, quantity) * trade.LeverageOrMarginPerContract;
    }

    public static decimal ComputeMargin(OpenForexTradeObject trade, decimal dbHistRate, decimal quantity)
    {
        if (trade.IsFixedMargin)
        {
            return quantity * trade.LeverageOrMarginPerContract;
        }
        return ComputeNotional(trade, dbHistRate, quantity) * trade.LeverageOrMarginPerContract;
    }

    public static decimal ComputeMargin(OpenShareMarginTradeObject trade, decimal dbHistRate, decimal quantity)
    {
        if (trade.IsFixedMargin)
        {
            return quantity * trade.LeverageOrMarginPerContract;
        }
        return ComputeNotional(trade, dbHistRate, quantity) * trade.LeverageOrMarginPerContract;
    }

    public static decimal ComputeMargin(OpenShareTradeObject trade, decimal dbHistRate, decimal quantity)
    {
        // No fixed-margin branch: the margin is the full position value, the same as
        // ComputeNotional for shares.
        return quantity * dbHistRate;
    }

    #endregion
}
