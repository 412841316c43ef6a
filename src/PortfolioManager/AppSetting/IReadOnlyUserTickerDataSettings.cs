/*
 * Read-only ticker-data limits: a percent threshold and maximum quote counts for each kind, plus
 * the data directory in raw and expanded forms.
 */
namespace PortfolioManager.AppSetting
{
    public interface IReadOnlyUserTickerDataSettings
    {
        UserTickerDataSettings Copy();

        double MaxQuotesPercentThreshold { get; }

        int MaxRealtimeQuotes { get; }

        int MaxEndOfDayQuotes { get; }

        int MaxTickQuotes { get; }

        string RawTickerDataDirectoryPath { get; }

        string GetExpandedTickerDataDirectoryPath();
    }
}
