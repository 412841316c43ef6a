using System;

public static class DateTimeExtensions
{
    /// <summary>
    /// Rounds down to a multiple of intervalTicks, keeping Kind. For example, TimeSpan.TicksPerHour
    /// turns 10:47 into 10:00. A zero interval throws DivideByZeroException.
    /// </summary>
    public static DateTime TruncateToInterval(this DateTime dateTime, long intervalTicks)
    {
        return new DateTime(dateTime.Ticks - dateTime.Ticks % intervalTicks, dateTime.Kind);
    }

    public static bool IsMinOrMaxValue(this DateTime dateTime)
    {
        return dateTime == DateTime.MaxValue || dateTime == DateTime.MinValue;
    }

    public static bool IsWeekend(this DateTime dateTime)
    {
        return dateTime.DayOfWeek == DayOfWeek.Saturday || dateTime.DayOfWeek == DayOfWeek.Sunday;
    }

    public static int GetQuarter(this DateTime dateTime)
    {
        // Months 1 to 3 give 1, 4 to 6 give 2, and 12 gives (12+2)/3 = 4.
        return (dateTime.Month + 2) / 3;
    }

    /// <summary>
    /// Weeks start on Monday and week 1 begins on the month's first Monday. Days before that Monday
    /// count as weeks of the previous month.
    /// </summary>
    public static int GetWeekOfMonth(this DateTime dateTime)
    {
        dateTime = dateTime.Date;
        DateTime monthStart = new DateTime(dateTime.Year, dateTime.Month, 1);
        // DayOfWeek has Sunday as 0, so (8 - d) % 7 is the offset to Monday. A month starting on
        // Wednesday (3) gives an offset of 5, which is day 6.
        DateTime firstMonday = monthStart.AddDays((8 - (int)monthStart.DayOfWeek) % 7);
        if (firstMonday > dateTime)
        {
            monthStart = monthStart.AddMonths(-1);
            firstMonday = monthStart.AddDays((8 - (int)monthStart.DayOfWeek) % 7);
        }

        // For example, the day 9 days after the first Monday gives 9/7 + 1 = 2.
        return (dateTime - firstMonday).Days / 7 + 1;
    }
}
