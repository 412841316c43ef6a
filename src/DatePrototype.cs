using System;
using System.Globalization;

/// <summary>
/// A date object of the formula runtime: an object that holds a primitive time value, milliseconds
/// since 1970-01-01 00:00 UTC (NaN for an invalid date). DateFunctions makes them.
/// </summary>
internal class DateObject : FormulaExpression
{
    private double timeValue = double.NaN;

    public DateObject(Context context)
        : base(context)
    {
    }

    public override string GetName()
    {
        return "Date";
    }

    public double GetTimeValue()
    {
        return timeValue;
    }

    public void SetTimeValue(double value)
    {
        timeValue = value;
    }
}

/// <summary>
/// The date prototype (itself a date holding NaN) and the date arithmetic of the runtime: time
/// values are milliseconds since 1970-01-01 00:00 UTC, days are 86,400,000 ms long, and local time
/// is the time zone's (TimeZoneInfo.Local) offset at that instant added to UTC.
/// </summary>
internal sealed class DatePrototype : DateObject
{
    private const double MillisecondsPerDay = 86400000d;

    /// <summary>
    /// Time values beyond 100,000,000 days either side of 1970 are invalid.
    /// </summary>
    private const double MaxTimeValue = 8.64e15;

    private static readonly long EpochTicks = DateFunctions.Epoch.Ticks;

    private readonly TimeZoneInfo timeZone = TimeZoneInfo.Local;

    private DatePrototype(Context context)
        : base(context)
    {
    }

    /// <summary>
    /// The prototype dates inherit from: it knows its constructor, shows a date as text (toString)
    /// and gives its time value as its primitive (valueOf).
    /// </summary>
    public static DatePrototype CreatePrototype(Context context, DateFunctions functions)
    {
        var prototype = new DatePrototype(context);
        prototype.SetPrototype(context.GetObjectConstructor().GetPrototypeObject());
        prototype.SetExtensible(true);
        prototype.FastAddProperty(ResourceStrings.Lookup(-467440584), (FormulaValue)functions, true, false, true);
        prototype.FastAddProperty(ResourceStrings.Lookup(-467440599), (FormulaValue)new DelegateFunction(context, prototype.ToString), true, false, true);
        prototype.FastAddProperty(ResourceStrings.Lookup(-467442766), (FormulaValue)new DelegateFunction(context, prototype.ValueOf), true, false, true);
        return prototype;
    }

    /// <summary>
    /// MakeTime: hours, minutes, seconds and milliseconds (each truncated) as milliseconds; NaN
    /// when one is not finite.
    /// </summary>
    public static double MakeTime(double hours, double minutes, double seconds, double milliseconds)
    {
        if (!IsFinite(hours) || !IsFinite(minutes) || !IsFinite(seconds) || !IsFinite(milliseconds))
        {
            return double.NaN;
        }
        return Math.Truncate(hours) * 3600000d + Math.Truncate(minutes) * 60000d + Math.Truncate(seconds) * 1000d + Math.Truncate(milliseconds);
    }

    /// <summary>
    /// MakeDay: the day number (days since 1970-01-01) of a year, a month counted from 0 and a day of
    /// the month. Months beyond 0 to 11 carry into the year (month 12 is January of the next
    /// year) and days beyond the month's end into the next months.
    /// </summary>
    public static double MakeDay(double year, double month, double date)
    {
        if (!IsFinite(year) || !IsFinite(month) || !IsFinite(date))
        {
            return double.NaN;
        }
        double wholeMonth = Math.Truncate(month);
        double fullYear = Math.Truncate(year) + Math.Floor(wholeMonth / 12d);
        double monthInYear = wholeMonth - Math.Floor(wholeMonth / 12d) * 12d;
        return DayFromCivil(fullYear, monthInYear + 1d) + Math.Truncate(date) - 1d;
    }

    /// <summary>
    /// MakeDate: a day number and the milliseconds within it as a time value.
    /// </summary>
    public static double MakeDate(double day, double time)
    {
        if (!IsFinite(day) || !IsFinite(time))
        {
            return double.NaN;
        }
        return day * MillisecondsPerDay + time;
    }

    /// <summary>
    /// TimeClip: NaN for a time beyond the valid range (or not finite), otherwise the time
    /// truncated to whole milliseconds (and -0 made +0).
    /// </summary>
    public static double TimeClip(double time)
    {
        if (!IsFinite(time) || Math.Abs(time) > MaxTimeValue)
        {
            return double.NaN;
        }
        return Math.Truncate(time) + 0d;
    }

    /// <summary>
    /// UTC: a local time value as the UTC time value of the same instant; the offset is the time
    /// zone's at that local time (standard time where the clock change makes it ambiguous).
    /// </summary>
    public double LocalToUtc(double localTime)
    {
        if (!IsFinite(localTime))
        {
            return double.NaN;
        }
        var offset = ToDateTime(localTime, DateTimeKind.Unspecified) is DateTime local ? timeZone.GetUtcOffset(local) : timeZone.BaseUtcOffset;
        return localTime - offset.TotalMilliseconds;
    }

    /// <summary>
    /// toString: the date in local time, such as "Thu Jan 02 2020 10:30:00 GMT+0100"; an invalid
    /// date gives "Invalid Date". A this value that is no date throws the type error.
    /// </summary>
    public FormulaValue ToString(FormulaValue thisValue, FormulaValue[] arguments)
    {
        double time = thisValue.TryCast<DateObject>(value => throw new ErrorDetailException(GetContext().GetTypeError())).GetTimeValue();
        if (double.IsNaN(time))
        {
            return "Invalid Date";
        }
        var offset = ToDateTime(time, DateTimeKind.Utc) is DateTime utc ? timeZone.GetUtcOffset(utc) : timeZone.BaseUtcOffset;
        double local = time + offset.TotalMilliseconds;
        double day = Math.Floor(local / MillisecondsPerDay);
        double withinDay = local - day * MillisecondsPerDay;
        CivilFromDay(day, out double year, out int month, out int date);
        var names = CultureInfo.InvariantCulture.DateTimeFormat;
        int weekDay = (int)(((day + 4d) % 7d + 7d) % 7d);
        int offsetMinutes = (int)offset.TotalMinutes;
        return string.Format(CultureInfo.InvariantCulture,
                             "{0} {1} {2:00} {3} {4:00}:{5:00}:{6:00} GMT{7}{8:00}{9:00}",
                             names.AbbreviatedDayNames[weekDay],
                             names.AbbreviatedMonthNames[month - 1],
                             date,
                             year < 0d ? "-" + (-year).ToString("000000", CultureInfo.InvariantCulture) : year.ToString("0000", CultureInfo.InvariantCulture),
                             Math.Floor(withinDay / 3600000d),
                             Math.Floor(withinDay / 60000d) % 60d,
                             Math.Floor(withinDay / 1000d) % 60d,
                             offsetMinutes < 0 ? "-" : "+",
                             Math.Abs(offsetMinutes) / 60,
                             Math.Abs(offsetMinutes) % 60);
    }

    /// <summary>
    /// valueOf: the time value of the date. A this value that is no date throws the type error.
    /// </summary>
    private FormulaValue ValueOf(FormulaValue thisValue, FormulaValue[] arguments)
    {
        return thisValue.TryCast<DateObject>(value => throw new ErrorDetailException(GetContext().GetTypeError())).GetTimeValue();
    }

    private static bool IsFinite(double value)
    {
        return !double.IsNaN(value) && !double.IsInfinity(value);
    }

    /// <summary>
    /// The time value as a DateTime of that kind, or null when DateTime cannot hold it.
    /// </summary>
    private static DateTime? ToDateTime(double time, DateTimeKind kind)
    {
        double ticks = EpochTicks + Math.Floor(time) * TimeSpan.TicksPerMillisecond;
        if (ticks < DateTime.MinValue.Ticks || ticks > DateTime.MaxValue.Ticks)
        {
            return null;
        }
        return new DateTime((long)ticks, kind);
    }

    /// <summary>
    /// Days since 1970-01-01 of the first day of a month (1 to 12) of a proleptic Gregorian year;
    /// the years are counted in 400-year cycles of 146,097 days, each year starting in March so that
    /// the leap day comes last.
    /// </summary>
    private static double DayFromCivil(double year, double month)
    {
        double marchYear = month <= 2d ? year - 1d : year;
        double era = Math.Floor(marchYear / 400d);
        double yearOfEra = marchYear - era * 400d;
        double dayOfYear = Math.Floor((153d * (month > 2d ? month - 3d : month + 9d) + 2d) / 5d);
        double dayOfEra = yearOfEra * 365d + Math.Floor(yearOfEra / 4d) - Math.Floor(yearOfEra / 100d) + dayOfYear;
        return era * 146097d + dayOfEra - 719468d;
    }

    /// <summary>
    /// The year, month (1 to 12) and day of the month of a day number; the inverse of DayFromCivil.
    /// </summary>
    private static void CivilFromDay(double day, out double year, out int month, out int date)
    {
        double shifted = day + 719468d;
        double era = Math.Floor(shifted / 146097d);
        double dayOfEra = shifted - era * 146097d;
        double yearOfEra = Math.Floor((dayOfEra - Math.Floor(dayOfEra / 1460d) + Math.Floor(dayOfEra / 36524d) - Math.Floor(dayOfEra / 146096d)) / 365d);
        double dayOfYear = dayOfEra - (365d * yearOfEra + Math.Floor(yearOfEra / 4d) - Math.Floor(yearOfEra / 100d));
        double monthFromMarch = Math.Floor((5d * dayOfYear + 2d) / 153d);
        date = (int)(dayOfYear - Math.Floor((153d * monthFromMarch + 2d) / 5d) + 1d);
        month = (int)(monthFromMarch < 10d ? monthFromMarch + 3d : monthFromMarch - 9d);
        year = yearOfEra + era * 400d + (month <= 2 ? 1d : 0d);
    }
}
