/// <summary>
/// Quote intervals ordered from millisecond to year; Millisecond is zero and the default.
/// </summary>
public enum QuoteInterval
{
    Millisecond,
    Second,
    Minute,
    Hour,
    Day,
    Week,
    Month,
    Quarter,
    Year,
}
