/// <summary>
/// A day of the week, numbered as System.DayOfWeek (Sunday 0 to Saturday 6) so a DayOfWeek casts
/// to it; trading hours order their entries by it.
/// </summary>
public enum Weekday
{
    Sunday = 0,
    Monday = 1,
    Tuesday = 2,
    Wednesday = 3,
    Thursday = 4,
    Friday = 5,
    Saturday = 6,
}
