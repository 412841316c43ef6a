/*
 * Extension methods on assemblies: one lists the types that loaded and drops those that failed;
 * the other turns the version's build and revision numbers into a timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

internal static class TypeLoader
{
    public static IEnumerable<System.Type> GetLoadableTypes(this System.Reflection.Assembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException("Assembly is null");

        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            // The exception holds the loaded types, with null entries for the ones that failed, so
            // the nulls are filtered out.
            return e.Types.Where(x => x != null);
        }
    }

    public static DateTime GetBuildTimestamp(this System.Reflection.Assembly assembly, string uSEasternStandardTime)
    {
        var version       = assembly.GetName().Version;
        var buildTicks    = new TimeSpan(ticks: TimeSpan.TicksPerDay   * version.Build).Ticks;
        var revisionTicks = new TimeSpan(ticks: TimeSpan.TicksPerSecond* 2 * version.Revision).Ticks;
        // Build counts days since 1 Jan 2000 and revision counts two-second steps; build 1 with
        // revision 30 gives 2 Jan 2000 00:01:00.
        var ddate         = new DateTime(year: 2000, month: 1, day: 1).Add(new TimeSpan(buildTicks + revisionTicks));
        var tzInfo        = TimeZoneInfo.FindSystemTimeZoneById(uSEasternStandardTime);
        // The computed time is taken as the named zone's local time and converted to UTC.
        return TimeZoneInfo.ConvertTime(ddate, tzInfo, TimeZoneInfo.Utc);
    }
}
