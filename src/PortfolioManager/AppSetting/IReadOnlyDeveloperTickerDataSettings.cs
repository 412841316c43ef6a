/*
 * Names the subdirectories that hold end-of-day, realtime and tick ticker data.
 */
namespace PortfolioManager.AppSetting
{
    public interface IReadOnlyDeveloperTickerDataSettings
    {
        string EndOfDayTickerDataSubdirectory { get; }

        string RealtimeTickerDataSubdirectory { get; }

        string TickTickerDataSubdirectory { get; }
    }
}
