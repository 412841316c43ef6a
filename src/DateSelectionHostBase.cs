/*
 * Holds one date range per instance, created in the constructor. SelectDates widens that range
 * with the given dates, and subclasses read it through GetDateSelection.
 */
using System;

public abstract class DateSelectionHostBase : FlaggedBase
{
    private readonly DateRange _dateRange;

    protected DateSelectionHostBase()
    {
        _dateRange = new DateRange();
    }

    protected IDateRange GetDateSelection() { return _dateRange; }

    public void SelectDates(DateTime[] dates)
    {
        _dateRange.ExtendRange(true, dates);
    }
}
