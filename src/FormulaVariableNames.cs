namespace Formula
{
    /// <summary>
    /// Names under which formulas see the enum types of the model (InstrumentType.Share).
    /// </summary>
    public static class VariableName
    {
        public const string InitialStopLossOrTargetType = "InitialStopLossOrTargetType";

        public const string DailyQuoteFieldType = "DailyQuoteFieldType";

        public const string ExpenseTypeForCurrencyParity = "ExpenseTypeForCurrencyParity";

        public const string QuoteFetchType = "QuoteFetchType";

        public const string InstrumentType = "InstrumentType";
    }

    /// <summary>
    /// Names of the enum types a formula of a trade opened from a group sees.
    /// </summary>
    public static class GroupToTradeVariableName
    {
        public const string TradeTransactionType = "OpenShareTradeTransactionType";
    }
}

/// <summary>
/// Names under which formulas see the trade enum types (BuyOrSell.Buy).
/// </summary>
public static class VariableName
{
    public const string BuyOrSell = "BuyOrSell";

    public const string TradeTransactionType = "TradeTransactionType";
}
