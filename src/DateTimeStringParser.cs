/*
 * Finds a date and/or time inside free text with regex patterns fetched through
 * ResourceStrings.Lookup, and exposes the results as string extension methods. TryParseNamedDate
 * finds the date part and TryParseTime finds the time part. TryParseResolvedDate joins the two: a
 * missing date comes from GetCurrentTime and a missing time becomes midnight. The four DateTime
 * wrappers each call one of these and unwrap its TimeOffsetValue, whose first two indices hold the
 * date's start and length and whose next two hold the time's start and length, with -1 when that
 * part is absent. GetCurrentTime follows the system clock unless SetOverrideNow has fixed it.
 */
using PortfolioManager.Util.DateTimeParse;
using System;
using System.Linq;
using System.Text.RegularExpressions;

public static class DateTimeStringParser
{
    /// <summary>当前时间，可手动扩展设置为自定义时间</summary>
    static DateTime CustomDate = DateTime.Now;
    /// <summary>使用系统当前时间</summary>
    public static bool UseSystemClock = true;
    /// <summary>设置自定义时间</summary>
    public static void SetOverrideNow(DateTime dt)
    {
        CustomDate = dt;
        // Both assignments are needed, because a stored CustomDate has no effect while
        // UseSystemClock stays true.
        UseSystemClock = false;
    }
    /// <summary>获取当前时间</summary>
    public static DateTime GetCurrentTime()
    {
        if (UseSystemClock)
        {
            return DateTime.Now;
        }
        return CustomDate;
    }

    /// <summary>
    /// The strictest wrapper: through TryParseMatchedDate it succeeds only when the text holds both
    /// a date and a time.
    /// </summary>
    public static bool TryParseDate(this String orignalStr, DateTimeFormat format, out DateTime result)
    {
        if (TryParseMatchedDate(orignalStr, format, out TimeOffsetValue dir) == false)
        {
            // A failure still assigns DateTime(1,1,1) to the out value, so callers must rely on
            // the bool result.
            result = new DateTime(1, 1, 1);
            return false;
        }

        result = dir.DateTime;
        return true;
    }
    /// <summary>
    /// Succeeds with a date alone (time set to midnight), a time alone (date taken from
    /// GetCurrentTime), or both together.
    /// </summary>
    public static bool TryParseDateInContext(this String orignalStr, DateTimeFormat format, out DateTime result)
    {
        if (TryParseResolvedDate(orignalStr, format, out TimeOffsetValue dir) == false)
        {
            result = new DateTime(1, 1, 1);
            return false;
        }

        result = dir.DateTime;
        return true;
    }
    /// <summary>
    /// Looks only for a time. The returned DateTime keeps the placeholder date 1/1/1 that
    /// TryParseTime builds, so only its time of day carries meaning.
    /// </summary>
    public static bool TryParseDateUnresolved(this String orignalStr, DateTimeFormat format, out DateTime result)
    {
        if (TryParseUnanchoredTime(orignalStr, format, out TimeOffsetValue dir) == false)
        {
            result = new DateTime(1, 1, 1);
            return false;
        }

        result = dir.DateTime;
        return true;
    }
    /// <summary>
    /// Looks only for a date, so any time in the text is ignored and the result's time of day is
    /// midnight.
    /// </summary>
    public static bool TryParseDateSimple(this String orignalStr, DateTimeFormat format, out DateTime result)
    {
        if (TryParseNamedDate(orignalStr, format, out TimeOffsetValue dir) == false)
        {
            result = new DateTime(1, 1, 1);
            return false;
        }
        result = dir.DateTime;
        return true;

    }

    public static bool TryParseMatchedDate(this string origText, DateTimeFormat format, out TimeOffsetValue result)
    {
        // TryParseResolvedDate puts -1 into the date indices when it found only a time, and into
        // the time indices when it found only a date; such one-sided results are rejected here.
        if (TryParseResolvedDate(origText, format, out result) && result.HasFirstIndex() && result.HasThirdIndex())
        {
            return true;
        }
        // Reset so that a partial result from TryParseResolvedDate does not reach the caller
        // through the out parameter.
        result = null;
        return false;
    }

    public static bool TryParseUnanchoredTime(this string origText, DateTimeFormat format, out TimeOffsetValue result)
    {
        // Passing null as the date result makes TryParseTime search the whole text instead of the
        // regions around a date.
        return TryParseTime(origText, format, out result, null);
    }

    public static bool TryParseResolvedDate(this string origText, DateTimeFormat formatForNumber, out TimeOffsetValue result)
    {
        result = null;
        // 1. 找日期
        if (TryParseNamedDate(origText, formatForNumber, out TimeOffsetValue ddr) == false)
        {
            // 1.2 只找时间，日期取当天
            if (TryParseUnanchoredTime(origText, formatForNumber, out TimeOffsetValue tdr) == false)
            {
                return false;
            }
            // Example: if the text holds only a time of 14:30 and GetCurrentTime gives 5 March,
            // the result is 5 March at 14:30, with date indices of -1 and the time's position and
            // offset kept.
            int year = GetCurrentTime().Year;
            int month = GetCurrentTime().Month;
            int day = GetCurrentTime().Day;
            int hour = tdr.DateTime.Hour;
            int minute = tdr.DateTime.Minute;
            DateTime tmpTime = new DateTime(year, month, day, hour, minute, tdr.DateTime.Second);

            result = new TimeOffsetValue(-1, -1, tdr.GetThirdIndex(), tdr.GetFourthIndex(), tmpTime, tdr.GetOffset());
            return true;
        }

        // 日期找到了，继续找时间
        if (TryParseTime(origText, formatForNumber, out TimeOffsetValue sdr, ddr) == false)
        {
            // 没找到时间
            int year = ddr.DateTime.Year;
            int month = ddr.DateTime.Month;
            int day = ddr.DateTime.Day;
            DateTime tmpTime = new DateTime(year, month, day, 0, 0, 0);
            // Date only: the time becomes 00:00:00 and no offset is passed.
            result = new TimeOffsetValue(ddr.GetFirstIndex(), ddr.GetSecondIndex(), -1, -1, tmpTime);
        }
        else
        {
            // 也找到时间
            int year = ddr.DateTime.Year;
            int month = ddr.DateTime.Month;
            int day = ddr.DateTime.Day;
            int hour = sdr.DateTime.Hour;
            int minute = sdr.DateTime.Minute;
            DateTime tmpTime = new DateTime(year, month, day, hour, minute, sdr.DateTime.Second);

            // The date and the date span come from ddr; the time of day, the time span and the
            // offset come from sdr.
            result = new TimeOffsetValue(ddr.GetFirstIndex(), ddr.GetSecondIndex(), sdr.GetThirdIndex(), sdr.GetFourthIndex(), tmpTime, sdr.GetOffset());
        }
        return true;
    }

    static bool TryParseTime(this string origText, DateTimeFormat format, out TimeOffsetValue result, TimeOffsetValue dateResult)
    {
        result = null;
        // A null input returns false, but an empty string still goes on to regex matching.
        if (origText == null)
        {
            return false;
        }
        Match match;
        string hourPattern;
        // Two hour patterns exist, chosen by whether format is the default DateTimeFormat value;
        // the chosen one is inserted between fixed pattern pieces below.
        if (format == default(DateTimeFormat))
        {
            hourPattern = ResourceStrings.Lookup(-467653523);
        }
        else
        {
            hourPattern = ResourceStrings.Lookup(-467653608);
        }
        // When a date was found, the text after the date span is searched first, then the text
        // before it, then the text inside it, and the first success wins. Otherwise the whole text
        // is searched.
        if (dateResult != null && dateResult.GetFirstIndex() > -1)
        {
            // 日期之后找时间
            match = Regex.Match(origText.Substring(dateResult.GetFirstIndex() + dateResult.GetSecondIndex()), ResourceStrings.Lookup(-467653569));
            // Each region first tries a standalone pattern and then a pattern built around
            // hourPattern.
            if (!match.Success)
            {
                match = Regex.Match(origText.Substring(dateResult.GetFirstIndex() + dateResult.GetSecondIndex()), ResourceStrings.Lookup(-467653278) + hourPattern + ResourceStrings.Lookup(-467655943));
            }
            // 日期之前找时间
            if (!match.Success)
            {
                // Example: for a date at index 10 with length 8, the after-date search starts at
                // index 18, the before-date search covers indices 0 to 9, and the inside search
                // covers 10 to 17. match.Index counts from the start of whichever substring was
                // searched.
                match = Regex.Match(origText.Substring(0, dateResult.GetFirstIndex()), ResourceStrings.Lookup(-467656051) + hourPattern + ResourceStrings.Lookup(-467656077));
            }
            // 日期之中找时间
            if (!match.Success)
            {
                match = Regex.Match(origText.Substring(dateResult.GetFirstIndex(), dateResult.GetSecondIndex()), ResourceStrings.Lookup(-467656051) + hourPattern + ResourceStrings.Lookup(-467656077));
            }
        }
        else
        {
            match = Regex.Match(origText, ResourceStrings.Lookup(-467656186));
            if (!match.Success)
            {
                match = Regex.Match(origText, ResourceStrings.Lookup(-467655769) + hourPattern + ResourceStrings.Lookup(-467655943));
            }
        }
        if (!match.Success)
        {
            return false;
        }

        int hour = int.Parse(match.Groups[ResourceStrings.Lookup(-467655889)].Value);
        // An hour outside 0 to 23 or a minute outside 0 to 59 rejects the match instead of
        // throwing later in the DateTime constructor.
        if (hour < 0 || hour > 23)
        {
            return false;
        }
        int minute = int.Parse(match.Groups[ResourceStrings.Lookup(-467655878)].Value);
        if (minute < 0 || minute > 59)
        {
            return false;
        }
        int second = 0;
        // Seconds are optional: an empty group leaves second at 0, and a present value must be
        // between 0 and 59.
        if (!String.IsNullOrEmpty(match.Groups[ResourceStrings.Lookup(-467655881)].Value))
        {
            second = int.Parse(match.Groups[ResourceStrings.Lookup(-467655881)].Value);
            if (second < 0 || second > 59)
            {
                return false;
            }
        }
        // Example: hour 3 with the first marker value becomes 15, and hour 12 with the second
        // marker value becomes 0. The comparisons ignore case, and all other hours pass through
        // unchanged.
        if (string.Compare(match.Groups[ResourceStrings.Lookup(-467656512)].Value, ResourceStrings.Lookup(-467656481), true) == 0 && hour < 12)
        {
            hour += 12;
        }
        else if (string.Compare(match.Groups[ResourceStrings.Lookup(-467656512)].Value, ResourceStrings.Lookup(-467656492), true) == 0 && hour == 12)
        {
            hour -= 12;
        }
        // The date 1/1/1 is a placeholder, since only the time of day is taken from this value by
        // the callers above.
        DateTime time = new DateTime(1, 1, 1, hour, minute, second);
        // A numeric offset group wins over a named zone group. Its minutes are optional, and a
        // sign group equal to the looked-up value negates the whole span, so 5 hours and 30
        // minutes become -05:30.
        if (match.Groups[ResourceStrings.Lookup(-467656467)].Success)
        {
            int offset_hours = int.Parse(match.Groups[ResourceStrings.Lookup(-467656467)].Value);
            int offset_minute = 0;
            if (match.Groups[ResourceStrings.Lookup(-467656452)].Success)
            {
                offset_minute = int.Parse(match.Groups[ResourceStrings.Lookup(-467656452)].Value);
            }
            TimeSpan timeSpan = new TimeSpan(offset_hours, offset_minute, 0);
            if (match.Groups[ResourceStrings.Lookup(-467656561)].Value == ResourceStrings.Lookup(-467442407))
            {
                timeSpan = -timeSpan;
            }
            result = new TimeOffsetValue(-1, -1, match.Index, match.Length, time, timeSpan);
            return true;
        }
        // Two names map to a zero offset and two others to -6 and -5 hours. Any other captured
        // name throws an exception instead of returning false.
        if (match.Groups[ResourceStrings.Lookup(-467656548)].Success)
        {
            string tz = match.Groups[ResourceStrings.Lookup(-467656548)].Value;
            TimeSpan timeSpan;
            if (tz == ResourceStrings.Lookup(-467442845) || tz == ResourceStrings.Lookup(-467656529))
            {
                timeSpan = new TimeSpan(0, 0, 0);
            }
            else if (tz == ResourceStrings.Lookup(-467656539))
            {
                timeSpan = new TimeSpan(-6, 0, 0);
            }
            else if (tz == ResourceStrings.Lookup(-467656525))
            {
                timeSpan = new TimeSpan(-5, 0, 0);
            }
            else
            {
                throw new Exception(string.Format(ResourceStrings.Lookup(-467656631), match.Groups[ResourceStrings.Lookup(-467656548)].Value));
            }
            result = new TimeOffsetValue(-1, -1, match.Index, match.Length, time, timeSpan);
            return true;
        }
        // With neither an offset group nor a zone group, the result is built without an offset
        // argument.
        result = new TimeOffsetValue(-1, -1, match.Index, match.Length, time);
        return true;
    }

    public static bool TryParseNamedDate(this string origText, DateTimeFormat format, out TimeOffsetValue result)
    {
        result = null;
        if (string.IsNullOrEmpty(origText))
        {
            return false;
        }
        // 1. 数字日期
        Match match = Regex.Match(origText, ResourceStrings.Lookup(-467656606), RegexOptions.IgnoreCase);
        if (match.Success)
        {
            DateTime date;
            // Only the month and day groups change places: the default format passes one group as
            // the month and the other as the day, and any other format swaps them.
            if (format == default(DateTimeFormat))
            {
                if (!TryParseStandardDate(int.Parse(match.Groups[ResourceStrings.Lookup(-467656221)].Value), int.Parse(match.Groups[ResourceStrings.Lookup(-467656194)].Value), int.Parse(match.Groups[ResourceStrings.Lookup(-467656204)].Value), out date))
                {
                    return false;
                }
            }
            else if (!TryParseStandardDate(int.Parse(match.Groups[ResourceStrings.Lookup(-467656221)].Value), int.Parse(match.Groups[ResourceStrings.Lookup(-467656204)].Value), int.Parse(match.Groups[ResourceStrings.Lookup(-467656194)].Value), out date))
            {
                return false;
            }
            result = new TimeOffsetValue(match.Index, match.Length, -1, -1, date);
            return true;
        }

        // 2. 年月日顺序的日期
        match = Regex.Match(origText, ResourceStrings.Lookup(-467656320), RegexOptions.IgnoreCase);
        if (match.Success)
        {
            if (!TryParseStandardDate(int.Parse(match.Groups[ResourceStrings.Lookup(-467656221)].Value), int.Parse(match.Groups[ResourceStrings.Lookup(-467656204)].Value), int.Parse(match.Groups[ResourceStrings.Lookup(-467656194)].Value), out DateTime date))
            {
                return false;
            }
            result = new TimeOffsetValue(match.Index, match.Length, -1, -1, date);
            return true;
        }

        // 3. 月份名称的日期
        match = Regex.Match(origText, ResourceStrings.Lookup(-467656435), RegexOptions.IgnoreCase);
        if (!match.Success)
        {
            match = Regex.Match(origText, ResourceStrings.Lookup(-467654983), RegexOptions.IgnoreCase);
        }
        if (!match.Success)
        {
            match = Regex.Match(origText, ResourceStrings.Lookup(-467654666), RegexOptions.IgnoreCase);
        }
        if (!match.Success)
        {
            match = Regex.Match(origText, ResourceStrings.Lookup(-467654871), RegexOptions.IgnoreCase);
        }
        if (!match.Success)
        {
            match = Regex.Match(origText, ResourceStrings.Lookup(-467655588), RegexOptions.IgnoreCase);
        }
        if (match.Success)
        {
            // month stays -1 if no name below matches, and TryParseStandardDate then fails because
            // the DateTime constructor rejects that month.
            int month = -1;
            int year;
            int index = match.Index;
            int length = match.Length;

            String monthStr = match.Groups[ResourceStrings.Lookup(-467656204)].Value;
            if (monthStr == ResourceStrings.Lookup(-467655283) || monthStr == ResourceStrings.Lookup(-467655269))
            {
                month = 1;
            }
            else if (monthStr == ResourceStrings.Lookup(-467655279) || monthStr == ResourceStrings.Lookup(-467655249))
            {
                month = 2;
            }
            else if (monthStr == ResourceStrings.Lookup(-467655259) || monthStr == ResourceStrings.Lookup(-467655245))
            {
                month = 3;
            }
            else if (monthStr == ResourceStrings.Lookup(-467655351) || monthStr == ResourceStrings.Lookup(-467655353))
            {
                month = 4;
            }
            else if (monthStr == ResourceStrings.Lookup(-467655331) || monthStr == ResourceStrings.Lookup(-467655317))
            {
                month = 5;
            }
            else if (monthStr == ResourceStrings.Lookup(-467655327) || monthStr == ResourceStrings.Lookup(-467655297))
            {
                month = 6;
            }
            else if (monthStr == ResourceStrings.Lookup(-467655307))
            {
                month = 7;
            }
            else if (monthStr == ResourceStrings.Lookup(-467655421) || monthStr == ResourceStrings.Lookup(-467655399))
            {
                month = 8;
            }
            else if (monthStr == ResourceStrings.Lookup(-467655401) || monthStr == ResourceStrings.Lookup(-467655379))
            {
                month = 9;
            }
            else if (monthStr == ResourceStrings.Lookup(-467655365) || monthStr == ResourceStrings.Lookup(-467655375))
            {
                month = 10;
            }
            else if (monthStr == ResourceStrings.Lookup(-467658033) || monthStr == ResourceStrings.Lookup(-467658043))
            {
                month = 11;
            }
            else if (monthStr == ResourceStrings.Lookup(-467658029) || monthStr == ResourceStrings.Lookup(-467658007))
            {
                month = 12;
            }
            // An empty year group takes the year from GetCurrentTime, so a value set through
            // SetOverrideNow also sets the year here.
            if (!String.IsNullOrEmpty(match.Groups[ResourceStrings.Lookup(-467656221)].Value))
            {
                year = int.Parse(match.Groups[ResourceStrings.Lookup(-467656221)].Value);
            }
            else
            {
                year = GetCurrentTime().Year;
            }
            if (!TryParseStandardDate(year, month, int.Parse(match.Groups[ResourceStrings.Lookup(-467656194)].Value), out DateTime time))
            {
                return false;
            }
            result = new TimeOffsetValue(index, length, -1, -1, time);
            return true;
        }
        return false;
    }

    static bool TryParseStandardDate(int year, int month, int day, out DateTime date)
    {
        // 2013, 09-02-2013, 23/01/12
        if (year >= 100)
        {
            if (year < 1000)
            {
                date = new DateTime(1, 1, 1);
                return false;
            }
        }
        else if (year > 30)
        {
            year += 1900;
        }
        else
        {
            year += 2000;
        }
        // The DateTime constructor throws on an invalid month or day, such as 30 February 2013;
        // that case is caught and returned as false.
        try
        {
            date = new DateTime(year, month, day);
        }
        catch
        {
            date = new DateTime(1, 1, 1);
            return false;
        }
        return true;
    }
}
