using System;
using System.Collections.Generic;

/// <summary>
/// Compares and splits date ranges against the current date selection, to the second.
/// </summary>
public sealed class PeriodSplitter : DateSelectionHostBase
{
    /// <summary>
    /// A value indicating whether the specified <paramref name="range" /> covers the current date selection.
    /// </summary>
    /// <param name="range">The candidate date range.</param>
    /// <returns>True, if the range covers the selection, false otherwise.</returns>
    public bool Overlaps(IDateRange range)
    {
        // An unset range never covers a set selection.
        if (GetDateSelection().IsValid(true) && !range.IsValid(false))
            return false;

        // With no selection set, any range counts as covering it.
        if (!GetDateSelection().IsValid(true))
            return true;

        // Both ends are cut to whole seconds, so sub-second differences never change the result.
        DateTime start = Truncate(range.StartDate.Value);
        // Covering needs start at or before the selection start and end at or after the selection
        // end.
        if (start > Truncate(GetDateSelection().StartDate.Value))
            return false;

        DateTime end = Truncate(range.EndDate.Value);
        if (end < Truncate(GetDateSelection().EndDate.Value))
            return false;

        return true;
    }

    /// <summary>
    /// A value indicating whether the range <paramref name="start" /> - <paramref name="end" />
    /// covers the current date selection.
    /// </summary>
    /// <param name="start">The candidate start.</param>
    /// <param name="end">The candidate end.</param>
    /// <returns>True, if the range covers the selection, false otherwise.</returns>
    public bool Overlaps(DateTime start, DateTime end)
    {
        // Convenience overload; the pair is wrapped and judged like any other range.
        DateRange range = new DateRange(start, end);
        return Overlaps(range);
    }

    /// <summary>
    /// Returns the parts of the current date selection that lie outside the specified <paramref name="range"/>.
    /// </summary>
    /// <param name="range">The candidate date range.</param>
    /// <returns>The remaining date ranges.</returns>
    public IEnumerable<IDateRange> SplitRange(IDateRange range)
    {
        ResultList<IDateRange> parts = new ResultList<IDateRange>();

        // An unset range removes nothing, so the whole selection is returned as the only part.
        if (!range.IsValid(false))
        {
            parts.Add(GetDateSelection());
            return parts;
        }

        IDateRange part;

        // At most two parts come back: the piece after the range's end and the piece before its
        // start.
        if (TryGetBefore(range, out part))
        {
            parts.Add(part);
        }
        if (TryGetAfter(range, out part))
        {
            parts.Add(part);
        }

        return parts;
    }

    /// <summary>
    /// Gets the part of the current date selection that follows the end of the specified <paramref name="range"/>.
    /// </summary>
    /// <param name="range">The candidate date range.</param>
    /// <param name="part">The remaining part of the selection.</param>
    /// <returns>True, if such a part exists. False otherwise.</returns>
    public bool TryGetBefore(IDateRange range, out IDateRange part)
    {
        if (range.IsValid(false))
        {
            // Despite the name, this yields the selection tail after the range's end, starting one
            // offset later so the two never share an instant.
            DateTime end = Truncate(range.EndDate.Value),
                selectionEnd = Truncate(GetDateSelection().EndDate.Value);

            if (end < selectionEnd)
            {
                // Example: with a one-second offset, a range ending 10:00:00 and a selection
                // ending 12:00:00 give 10:00:01 to 12:00:00.
                part = new DateRange(end.Add(DateOffsets.OneSecond()), selectionEnd);
                return true;
            }
        }

        part = null;
        return false;
    }

    /// <summary>
    /// Gets the part of the current date selection that precedes the start of the specified <paramref name="range"/>.
    /// </summary>
    /// <param name="range">The candidate date range.</param>
    /// <param name="part">The remaining part of the selection.</param>
    /// <returns>True, if such a part exists. False otherwise.</returns>
    public bool TryGetAfter(IDateRange range, out IDateRange part)
    {
        // Despite the name, this yields the selection head before the range's start.
        if (range.IsValid(false))
        {
            DateTime start = Truncate(range.StartDate.Value),
                selectionStart = Truncate(GetDateSelection().StartDate.Value);

            if (selectionStart < start)
            {
                // The part ends one offset before the range starts, so the two never share an
                // instant.
                part = new DateRange(selectionStart, start.Subtract(DateOffsets.OneSecond()));
                return true;
            }
        }

        part = null;
        return false;
    }

    /// <summary>
    /// Returns the parts of the current date selection that lie outside the range
    /// <paramref name="start"/> - <paramref name="end"/>.
    /// </summary>
    /// <param name="start">The candidate start.</param>
    /// <param name="end">The candidate end.</param>
    /// <returns>The remaining date ranges.</returns>
    public IEnumerable<IDateRange> SplitRange(DateTime start, DateTime end)
    {
        DateRange range = new DateRange(start, end);
        return SplitRange(range);
    }

    private static DateTime Truncate(DateTime value)
    {
        // Drops every tick below a whole second.
        return DateTimeExtensions.TruncateToInterval(value, TimeSpan.TicksPerSecond);
    }
}
