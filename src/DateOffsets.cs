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
}
