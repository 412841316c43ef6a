/*
 * Holds an optional start and end date and computes its duration, its validity, whether a date
 * lies inside it, and how to widen it to cover more dates or another range. The checks go through
 * MakeValid, where null is never valid and a value flagged by DateTimeExtensions.IsMinOrMaxValue
 * is valid only when processNull is true. Start and End are virtual, and the methods read them
 * rather than the fields, so an override changes every result. The IDateRange members forward to
 * the public members.
 */
using System;
using System.Linq;

public class DateRange : IDateRange
{
    #region Field(s)

    private DateTime? _startDate;

    private DateTime? _endDate;

    #endregion Field(s)

    /// <summary>
    /// A range with neither end set yet; ExtendRange sets them from the first dates given.
    /// </summary>
    public DateRange() : this(null, null)
    {
    }

    public DateRange(
        DateTime? startDate,
        DateTime? endDate)
    {
        _startDate = startDate;
        _endDate=endDate;
    }

    #region Virtual Public Proprty/ies

    public virtual DateTime? Start
    {
        get { return _startDate; }
        set { this._startDate = value; }
    }

    public virtual DateTime? End
    {
        get { return _endDate; }
        set { this._endDate = value; }
    }

    #endregion Virtual Public Proprty/ies

    #region IDateRange Member(s)

    DateTime? IDateRange.StartDate
    {
        get { return Start; }
    }

    DateTime? IDateRange.EndDate
    {
        get { return End; }
    }

    TimeSpan? IDateRange.GetMaximumTimeFrame() => GetDuration();

    /// <summary>
    /// SetMinimum changes nothing; it returns the IsValid result.
    /// </summary>
    Boolean IDateRange.SetMinimum(Boolean isRelative) => IsValid(isRelative);

    Boolean IDateRange.SetMinimum(Boolean isRelative, Boolean retainTimeFrame) => IsValid(isRelative, retainTimeFrame);

    #endregion IDateRange Member(s)

    #region Public Method(s)

    /// <summary>
    /// Null unless both ends are set; a start on the 1st and an end on the 3rd gives two days, and
    /// a reversed range gives a negative span.
    /// </summary>
    public TimeSpan? GetDuration()
    {
        if (End.HasValue && Start.HasValue)
            return End.Value - Start.Value;

        return null;
    }

    public Boolean IsValid(Boolean processNull)
    {
        // One flag is used for both ends.
        return this.IsValid(processNull, processNull);
    }

    public Boolean IsEnabled(Boolean processNull) => this.IsValid(processNull);

    public Boolean ValidateDateRange(Boolean processNull) => this.IsValid(processNull);

    public Boolean IsValid(Boolean processStartNull, Boolean processEndNull)
    {
        // Both ends must pass MakeValid and End must not precede Start, so equal ends are valid.
        if (MakeValid(processStartNull, this.Start) && MakeValid(processEndNull, this.End))
        {
            if (this.End >= this.Start)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Inclusive at both ends; a null Start fails the first comparison and a null End returns
    /// false, so a range open at either end admits no date.
    /// </summary>
    public Boolean IsDateAllowed(DateTime datetime)
    {
        if (datetime >= this.Start)
        {
            if (this.End != null)
                return datetime <= this.End;
        }

        return false;
    }

    public void ExtendRange(Boolean processNull, DateTime[] dates)
    {
        // Without processNull, flagged values are dropped first, and if none remain the range is
        // left as it is. Ends only move outward: with a range from the 5th to the 10th and dates
        // on the 3rd and 8th, Start becomes the 3rd and End stays the 10th.
        DateTime[] dates1 = dates.Where(datetime => processNull || !DateTimeExtensions.IsMinOrMaxValue(datetime)).ToArray();

        if (dates1.Any())
        {
            var maximumDateTime = dates1.Max();
            var minimumDateTime = dates1.Min();

            if (!this.End.HasValue || maximumDateTime > this.End.Value)
                this.End = maximumDateTime;

            if (!this.Start.HasValue || minimumDateTime < this.Start.Value)
                this.Start = minimumDateTime;
        }
    }

    public void ExtendRange(Boolean processNull, IDateRange dateRange)
    {
        // Each end of the other range is copied only if it passes MakeValid and this end fails
        // MakeValid or lies inside it; so with processNull false, a flagged value here is
        // replaced.
        if (MakeValid(processNull, dateRange.StartDate))
        {
            if (!MakeValid(processNull, this.Start) || dateRange.StartDate < this.Start)
                this.Start = dateRange.StartDate;
        }

        if (MakeValid(processNull, dateRange.EndDate))
        {
            if (!MakeValid(processNull, this.End) || dateRange.EndDate > this.End)
                this.End = dateRange.EndDate;
        }
    }

    #endregion Public Method(s)

    public DateRange Clone2()
    {
        return new DateRange(this.Start, this.End);
    }

    #region Private Method(s)

    private static Boolean MakeValid(Boolean processNull, DateTime? dateTime)
    {
        if (dateTime == null)
            return false;

        System.DateTime dateTime1 = dateTime.Value;
        Boolean flag;
        if (!processNull)
            flag = !DateTimeExtensions.IsMinOrMaxValue(dateTime1);
        else
            flag = true;

        return flag;
    }

    #endregion Private Method(s)
}
