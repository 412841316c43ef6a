using System;

/// <summary>
/// A date range whose ends may be null; null means that end is unset.
/// </summary>
public interface IDateRange {
    DateTime? StartDate { get; }
    DateTime? EndDate { get; }
    TimeSpan? GetMaximumTimeFrame();
    /// <summary>
    /// The overload without retainTimeFrame leaves that choice to the implementation.
    /// </summary>
    bool SetMinimum(bool isRelative);
    bool SetMinimum(bool isRelative, bool retainTimeFrame);
    bool IsDateAllowed(DateTime date);
    /// <summary>
    /// True when the range is set and usable as a filter (both ends present, end not before start).
    /// </summary>
    bool IsEnabled(bool processNull);
    bool IsValid(bool processNull);
    bool ValidateDateRange(bool processNull);
}
