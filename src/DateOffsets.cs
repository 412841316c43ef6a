using System;

/// <summary>
/// The fixed steps used to cut a selection next to a period, so the pieces never share an instant:
/// a day for calendar-date ranges, a second for ranges compared to the second.
/// </summary>
public static class DateOffsets
{
    public static TimeSpan OneDay()
    {
        return TimeSpan.FromDays(1);
    }

    public static TimeSpan OneSecond()
    {
        return TimeSpan.FromSeconds(1);
    }

    /// <summary>
    /// The margin a chart's date window reaches past now (and, for tick data, back from now).
    /// </summary>
    public static TimeSpan GetRangeMargin()
    {
        return OneDay();
    }

    /// <summary>
    /// How far an end-of-day chart looks back: as many years as end-of-day data is downloaded.
    /// </summary>
    public static TimeSpan GetEndOfDayLookback()
    {
        DateTime now = DateTime.Now;
        return now - now.AddYears(-AppSettingsStore.Instance.UserDataFeedSettings.MaximumNumberOfYearsOfEndOfDayDataToDownload);
    }

    /// <summary>
    /// How far a realtime chart looks back: as many days as realtime data is downloaded.
    /// </summary>
    public static TimeSpan GetRealtimeLookback()
    {
        return TimeSpan.FromDays(AppSettingsStore.Instance.UserDataFeedSettings.MaximumNumberOfDaysOfRealtimeDataToDownload);
    }
}
