/*
 * Read-only view of the user's data-feed settings: the engine mode and download limits for tick,
 * realtime and end-of-day data. Copy returns an editable UserDataFeedSettings.
 */
using PortfolioManager.DataFeed.Core.Engine.Module;

namespace PortfolioManager.AppSetting
{
    public interface IReadOnlyUserDataFeedSettings
    {
        UserDataFeedSettings Copy();

        DataFeedEngineModeType DataFeedEngineModeType { get; }

        int MaximumNumberOfDaysOfTickDataToDownload { get; }

        int MaximumNumberOfDaysOfRealtimeDataToDownload { get; }

        int MaximumNumberOfYearsOfEndOfDayDataToDownload { get; }
    }
}
