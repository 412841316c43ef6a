namespace PortfolioManager.DataFeed.Plugin.AlphaVantage
{
    /// <summary>
    /// Guide texts of the AlphaVantage feed's settings. Their texts are not in the program's files, so
    /// each comes back as a marker made of its key (as ResourceStrings does with its numbers).
    /// </summary>
    internal static class Strings
    {
        public static string AlphaVantageApiSettingsGuide => nameof(AlphaVantageApiSettingsGuide);

        public static string AlphaVantageMarketsGuide => nameof(AlphaVantageMarketsGuide);

        public static string RatingTierGuide => nameof(RatingTierGuide);
    }
}
