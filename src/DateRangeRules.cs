/*
 * Compares a caller's date range with the host's current date selection, using calendar dates
 * only. IsValidPeriod tells whether the range covers the whole selection. SplitPeriod returns the
 * parts of the selection the range leaves out. The DateTime overloads wrap their arguments in a
 * DateRange first.
 */
using System;
using System.Collections.Generic;

public sealed class DateRangeRules : DateSelectionHostBase {

    public bool IsValidPeriod(IDateRange range) {
        if (GetDateSelection().IsValid(true) && !range.IsValid(false)) {
            return false;
        }
        // An invalid selection puts no limit on the range, so any range passes here.
        if (!GetDateSelection().IsValid(true)) {
            return true;
        }
        // The range must start no later and end no earlier than the selection: with selection
        // 5–10, range 3–12 passes and range 6–12 fails.
        if (range.StartDate.Value.Date > GetDateSelection().StartDate.Value.Date) {
            return false;
        }
        if (range.EndDate.Value.Date < GetDateSelection().EndDate.Value.Date) {
            return false;
        }
        return true;
    }

    public bool IsValidPeriod(DateTime start, DateTime end) {
        DateRange range = new DateRange(start, end);
        return IsValidPeriod(range);
    }

    public IEnumerable<IDateRange> SplitPeriod(IDateRange range) {
        ResultList<IDateRange> result = new ResultList<IDateRange>();
        // An unusable range covers nothing, so the whole selection comes back uncovered.
        if (!range.IsValid(false)) {
            result.Add(GetDateSelection());
            return result;
        }
        if (!GetDateSelection().IsValid(true)) {
            return result;
        }

        if (range.EndDate.Value.Date < GetDateSelection().EndDate.Value.Date) {
            DateRange after = new DateRange(
                range.EndDate.Value.Date.Add(DateOffsets.OneDay()),
                GetDateSelection().EndDate.Value.Date);
            result.Add(after);
        }

        if (range.StartDate.Value.Date > GetDateSelection().StartDate.Value.Date) {
            DateRange before = new DateRange(
                GetDateSelection().StartDate.Value.Date,
                range.StartDate.Value.Date.Subtract(DateOffsets.OneDay()));
            result.Add(before);
        }

        return result;
    }

    public IEnumerable<IDateRange> SplitPeriod(DateTime start, DateTime end) {
        DateRange range = new DateRange(start, end);
        return SplitPeriod(range);
    }
}
