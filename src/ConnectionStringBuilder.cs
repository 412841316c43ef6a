/*
 * Rewrites a connection string by setting two of its named parts to one shared looked-up value and
 * returning the string rebuilt from the parser.
 */
using DevExpress.Xpo.DB.Helpers;

public sealed class ConnectionStringBuilder
{
    public static string BuildConnectionString(string connectionString)
    {
        return BuildConnectionString(new ConnectionStringParser(connectionString));
    }

    public static string BuildConnectionString(ConnectionStringParser parser)
    {
        // Both parts get the same value, and the second update runs on the parser already changed
        // by the first.
        parser.UpdatePartByName(ResourceStrings.Lookup(-467659282), ResourceStrings.Lookup(-467659271));
        parser.UpdatePartByName(ResourceStrings.Lookup(-467659379), ResourceStrings.Lookup(-467659271));
        return parser.GetConnectionString();
    }
}
