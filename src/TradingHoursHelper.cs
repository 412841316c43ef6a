using System;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.MarketTradingHoursTemplate.Common;
using PortfolioManager.Util.PropertyChangedLinker;

/// <summary>
/// What the trading-hours template windows share: the time zone chosen in the window is the
/// template's, and a period running over midnight can be split into one period per day.
/// </summary>
public static class TradingHoursHelper
{
    /// <summary>
    /// Writes the id of each time zone the window selects into its template.
    /// </summary>
    public static void BindTimeZoneSelection(PropertyChangedLinks links, IMarketTradingHoursTemplateWindow window)
    {
        links.Subscribe<IMarketTradingHoursTemplateWindow, TimeZoneInfo>(window, w => w.SelectedTimeZoneInfo, () =>
        {
            window.MarketTradingHoursTemplateObject.TimeZoneID = window.SelectedTimeZoneInfo?.Id;
        });
    }

    /// <summary>
    /// Cuts the period at every midnight it runs over, so the template covers the same hours with
    /// periods that each lie within one day: Monday 09:00 to Wednesday 17:00 becomes Monday 09:00 to
    /// Tuesday 00:00, Tuesday 00:00 to Wednesday 00:00 and Wednesday 00:00 to 17:00. The period
    /// keeps its first piece; the others are new periods of the same template. A period within one
    /// day is left as it is.
    /// </summary>
    public static void SplitTradingPeriods(MarketTradingHoursPeriodObject period, PeriodCollectionManager periods)
    {
        DayOfWeek endDay = period.EndDayOfWeek;
        TimeSpan endTime = period.EndTime;
        if (period.StartDayOfWeek == endDay && period.StartTime < endTime)
        {
            return;
        }

        DayOfWeek day = NextDay(period.StartDayOfWeek);
        period.EndDayOfWeek = day;
        period.EndTime = TimeSpan.Zero;

        while (day != endDay)
        {
            AddPeriod(periods, day, TimeSpan.Zero, NextDay(day), TimeSpan.Zero);
            day = NextDay(day);
        }

        if (endTime > TimeSpan.Zero)
        {
            AddPeriod(periods, endDay, TimeSpan.Zero, endDay, endTime);
        }
    }

    private static void AddPeriod(PeriodCollectionManager periods, DayOfWeek startDay, TimeSpan startTime, DayOfWeek endDay, TimeSpan endTime)
    {
        // The collection's factory makes the period in the template being edited.
        MarketTradingHoursPeriodObject piece = periods.GetPeriodCollection().GetByKeys<MarketTradingHoursPeriodObject>();
        piece.StartDayOfWeek = startDay;
        piece.StartTime = startTime;
        piece.EndDayOfWeek = endDay;
        piece.EndTime = endTime;
    }

    private static DayOfWeek NextDay(DayOfWeek day) => (DayOfWeek)(((int)day + 1) % 7);
}
