/*
 * Models a weekly trading window as a start and an end, each a weekday with a time of day, and
 * either may be absent. Containment walks the days from the start day to the end day and tests the
 * time only on the first and last day. Overlap and ordering build on that test.
 */
using System;
using System.Collections.Generic;

public sealed class TradingWindow : IComparable<TradingWindow> {
    private Optional<OrderedEntry> start;
    private Optional<OrderedEntry> end;
    public TradingWindow() {
        start = (Optional<OrderedEntry>)OptionFactory.GetSharedInstance();
        end = (Optional<OrderedEntry>)OptionFactory.GetSharedInstance();
    }

    public TradingWindow(DayOfWeek startDay,
            TimeSpan startTime,
            DayOfWeek endDay,
            TimeSpan endTime) {
        // The casts keep the numeric value of DayOfWeek, so Weekday must number its days the same
        // way.
        SetStart(new OrderedEntry((Weekday)startDay, startTime));
        SetEnd(new OrderedEntry((Weekday)endDay, endTime));
    }

    public TradingWindow(DateTime startTime, DateTime endTime) {
        // Only the weekday and time of day are kept; the calendar date is dropped, so the window
        // repeats every week.
        SetStart(new OrderedEntry((Weekday)startTime.DayOfWeek, startTime.TimeOfDay));
        SetEnd(new OrderedEntry((Weekday)endTime.DayOfWeek, endTime.TimeOfDay));
    }

    public bool HasStart() {
        return start.HasValue();
    }

    public bool HasEnd() {
        return end.HasValue();
    }

    /// <summary>
    /// Start() and End() read Value without a check, so callers test HasStart or HasEnd first.
    /// </summary>
    public OrderedEntry Start() {
        return start.Value;
    }

    public void SetStart(OrderedEntry entry) {
        start = (Optional<OrderedEntry>)entry;
    }

    public OrderedEntry End() {
        return end.Value;
    }

    public void SetEnd(OrderedEntry entry) {
        end = (Optional<OrderedEntry>)entry;
    }

    public bool Wraps() {
        bool bothSet = HasEnd() && HasStart();
        if (!bothSet) return false;
        // True when both ends are set and either fall on different days or, on the same day, the
        // end time is later than the start. For example, Monday 09:00 to Monday 17:00 gives true,
        // and Monday 17:00 to Monday 09:00 gives false.
        var sameDay = End().GetEntry() == Start().GetEntry();
        var endAfterStart = End().GetTimestamp() > Start().GetTimestamp();
        if (sameDay) return bothSet & endAfterStart;
        return bothSet;
    }

    public bool Contains(DateTime time) {
        var entry = new OrderedEntry((Weekday)time.DayOfWeek, time.TimeOfDay);
        return Contains(entry);
    }

    private bool IsWithin(OrderedEntry entry, bool inclusive) {
        if (!HasStart() || !HasEnd()) {
            return false;
        }

        // Index 0 is tested against the start time and the last index against the end time, while
        // days in between accept any time. The loop returns at the first matching day, so later
        // positions of the same day are never examined.
        IReadOnlyList<Weekday> days = Start().GetEntry().DaysUntil(End().GetEntry());

        for (int i = 0; i < days.Count; ++i) {
            if (days[i] == entry.GetEntry()) {
                var beyond = entry.GetTimestamp() < Start().GetTimestamp() && inclusive;
                var atOrBeyond = entry.GetTimestamp() <= Start().GetTimestamp() && !inclusive;
                // Take days Monday, Tuesday, Wednesday, with start Monday 09:00 and end Wednesday
                // 17:00. Monday 08:00 is outside and Tuesday 03:00 is inside. Wednesday 17:00 is
                // inside when inclusive but outside when exclusive.
                if (i == 0 && (atOrBeyond || beyond)) {
                    return false;
                }
                beyond = entry.GetTimestamp() > End().GetTimestamp() && inclusive;
                atOrBeyond = entry.GetTimestamp() >= End().GetTimestamp() && !inclusive;
                if (i == days.Count - 1 && (atOrBeyond || beyond)) {
                    return false;
                }
                return true;
            }
        }

        return false;
    }

    public bool Contains(OrderedEntry entry) {
        return IsWithin(entry, true);
    }

    public bool ContainsExclusive(OrderedEntry entry) {
        return IsWithin(entry, false);
    }

    /// <summary>
    /// Windows overlap when they share a start, when either start lies strictly inside the other
    /// window, or when the other window's end lies strictly inside this one. Windows that only
    /// touch do not overlap.
    /// </summary>
    public bool Overlaps(TradingWindow other) {
        if (other.HasStart()) {
            if (ContainsExclusive(other.Start()) || HasStart() && Start() == other.Start()) return true;
        }

        if (HasStart() && other.ContainsExclusive(Start())) return true;
        // Without an end on the other window, only the start checks above can report an overlap.
        if (!other.HasEnd()) return false;
        return ContainsExclusive(other.End());
    }

    public int CompareTo(TradingWindow other) {
        // A null window sorts before any other; windows are ordered by start and then by end.
        if (other == null) return 1;
        var result = ComparerFactory.CompareNullable<OrderedEntry>(start, other.start);
        if (result == 0) return ComparerFactory.CompareNullable<OrderedEntry>(end, other.end);
        return result;
    }
}
