namespace PortfolioManager.Validation.Validator.AppSetting
{
    /// <summary>
    /// Names and messages of the ticker data settings' rules. The program's texts for them are not in
    /// its sources and none are made up here: each gives its own name as a marker (a template also the
    /// place of the value filled into it).
    /// </summary>
    internal static class Resources
    {
        public static string QuotesPercentThresholdPropertyName => nameof(QuotesPercentThresholdPropertyName);

        public static string MaxRealtimeQuotesPropertyName => nameof(MaxRealtimeQuotesPropertyName);

        public static string MaxEndOfDayQuotesPropertyName => nameof(MaxEndOfDayQuotesPropertyName);

        public static string MaxTickQuotesPropertyName => nameof(MaxTickQuotesPropertyName);

        public static string RawTickerDataDirectoryPathIsInvalidTemplate => nameof(RawTickerDataDirectoryPathIsInvalidTemplate) + "({0})";

        public static string RawTickerDataDirectoryPathIsEmpty => nameof(RawTickerDataDirectoryPathIsEmpty);
    }
}
