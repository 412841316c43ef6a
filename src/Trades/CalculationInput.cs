namespace PortfolioManager.UserInterface.Inputs
{
    /// <summary>
    /// The names under which TradeDictionaryWriter hands a trade's values to the instrument and
    /// expense formulas (the key is the member's name).
    /// </summary>
    public enum CalculationInput
    {
        TradeTransactionType,
        MarketInstrumentType,
        PositionType,
        MarketID,
        TickerKey,
        AccountID,
        TradeGroupIDs,
        SourceCurrencyCode,
        TargetCurrencyCode,
        TransactionDateTime,
        OpenPrice,
        InitialQuantityToSell,
        TotalQuantityAvailable,
        TotalQuantitySold,
        InitialStopLossType,
        InitialStopLoss,
        TargetType,
        Target,
        IsFixedMargin,
        Leverage,
        MarginPerContract,
        TickSize,
        TickValue,
        LotSize,
        BuyTradeExpensesTotal,
        BuyTradeExpensesMarginTotal,
        BuyTradeExpensesBrokerageTotal,
        BuyTradeExpensesMiscellaneousTotal
    }
}

namespace PortfolioManager.Framework.Utility
{
    /// <summary>
    /// Texts of TradeDictionaryWriter's unexpected-trade-type error, as markers made of their keys.
    /// </summary>
    internal static class Translatable
    {
        public static string UnexpectedlyReceivedAn => nameof(UnexpectedlyReceivedAn);

        public static string Open2 => nameof(Open2);

        public static string Close2 => nameof(Close2);

        public static string Trade => nameof(Trade);
    }
}
