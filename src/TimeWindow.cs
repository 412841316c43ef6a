/*
 * A time-of-day window with an optional start and an optional end. The DateTime constructor keeps
 * only TimeOfDay and drops the date. IsValid requires both times to be set and the end to be
 * strictly after the start, so a window from 09:00 to 09:00 is not valid. Contains includes both
 * ends: a window from 09:00 to 17:00 contains 17:00 but not 17:01. Contains reads both values
 * without checking that they are set, so it expects both to be present.
 */
using System;

public sealed class TimeWindow
{
    Optional<TimeSpan> fromTime;
    Optional<TimeSpan> toTime;

    public TimeWindow()
    {
        this.fromTime = (Optional<TimeSpan>)OptionFactory.GetSharedInstance();
        this.toTime = (Optional<TimeSpan>)OptionFactory.GetSharedInstance();
    }

    public TimeWindow(TimeSpan start, TimeSpan end)
    {
        this.SetFromTime(start);
        this.SetToTime(end);
    }

    public TimeWindow(DateTime start, DateTime end)
    {
        this.SetFromTime(start.TimeOfDay);
        this.SetToTime(end.TimeOfDay);
    }

    public bool HasFromTime()
    {
        return this.fromTime.HasValue();
    }

    public bool HasToTime()
    {
        return this.toTime.HasValue();
    }

    public TimeSpan FromTime()
    {
        return this.fromTime.Value;
    }

    public void SetFromTime(TimeSpan value)
    {
        // Assigning a value marks the start as present, so HasFromTime becomes true.
        this.fromTime = (Optional<TimeSpan>)value;
    }

    public TimeSpan ToTime()
    {
        return this.toTime.Value;
    }

    public void SetToTime(TimeSpan value)
    {
        this.toTime = (Optional<TimeSpan>)value;
    }

    public bool IsValid()
    {
        bool hasBothTimes = this.HasToTime() && this.HasFromTime();
        // Both values are read only after the presence check passes, so an unset end is never
        // read here.
        bool isOrdered = hasBothTimes && this.ToTime() > this.FromTime();
        return hasBothTimes & isOrdered;
    }

    public bool Contains(TimeSpan value)
    {
        if (!(value >= this.FromTime()))
            return false;
        return value <= this.ToTime();
    }
}
