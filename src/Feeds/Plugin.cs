/// <summary>
/// What the program's own data feed plug-ins have in common: the version they report, the same
/// text the MSN Money and historical dividend feeds give as their Version.
/// </summary>
public static class Plugin
{
    public static string CurrentVersion => ResourceStrings.Lookup(-467403260);
}
