using System;
using System.Collections.Generic;

/// <summary>
/// Compares a period against the selected date range, using calendar dates only so times of day are
/// ignored.
/// </summary>
public sealed class DateRangeFilter : DateSelectionHostBase {
    public bool Overlaps(IDateRange data) {
        // With a date selected, a period that has no dates cannot match it.
        if (GetDateSelection().IsValid(true) && !data.IsValid(false)) {
            return false;
        }

        // With no date selected, every period passes.
        if (!GetDateSelection().IsValid(true)) {
            return true;
        }

        // True only when the period covers the whole selection, e.g. data Jan 1 to Jan 31 passes
        // for a Jan 5 to Jan 10 selection but fails for Dec 30 to Jan 10.
        if (data.StartDate.Value.Date > GetDateSelection().StartDate.Value.Date ||
            data.EndDate.Value.Date < GetDateSelection().EndDate.Value.Date) {
            return false;
        }

        return true;
    }

    public bool Overlaps(DateTime start, DateTime end) {
        var dateRange = new DateRange(start, end);

        return Overlaps(dateRange);
    }

    /// <summary>
    /// Returns the parts of the selection the period misses, with the part after the period first;
    /// the result is empty when the period covers the selection.
    /// </summary>
    public IEnumerable<IDateRange>
        Split(IDateRange data) {
        var list = new ResultList<IDateRange>();
        if (!data.IsValid(false)) {
            // A period without dates misses all of it, so the whole selection is returned.
            list.Add(GetDateSelection());
            return list;
        }

        if (data.EndDate.Value.Date <
            GetDateSelection().EndDate.Value.Date) {
            // Starts the day after the period ends, e.g. period ending Jan 10 and selection ending
            // Jan 15 gives Jan 11 to Jan 15.
            var newFilter =
                new DateRange(data.EndDate.Value.Date.Add(DateOffsets.OneDay()),
                    GetDateSelection().EndDate.Value.Date);
            list.Add(newFilter);
        }

        if (data.StartDate.Value.Date >
            GetDateSelection().StartDate.Value.Date) {
            // Ends the day before the period starts, e.g. selection from Jan 1 and period from Jan
            // 5 gives Jan 1 to Jan 4.
            var newFilter =
                new DateRange(GetDateSelection().StartDate.Value.Date,
                    data.StartDate.Value.Date.Subtract(DateOffsets.OneDay()));
            list.Add(newFilter);
        }

        return list;
    }

    public IEnumerable<IDateRange> Split(DateTime start, DateTime end) {
        var dateRange = new DateRange(start, end);
        return Split(dateRange);
    }
}
