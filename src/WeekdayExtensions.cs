using System.Collections.Generic;

public static class WeekdayExtensions
{
    /// <summary>
    /// The weekdays from this one to the last, both included, going forward through the week and
    /// wrapping past Saturday: Friday to Monday gives Friday, Saturday, Sunday, Monday. The same
    /// day gives that day alone.
    /// </summary>
    public static IReadOnlyList<Weekday> DaysUntil(this Weekday first, Weekday last)
    {
        var days = new List<Weekday> { first };
        var day = first;
        while (day != last)
        {
            day = (Weekday)(((int)day + 1) % 7);
            days.Add(day);
        }
        return days;
    }
}
