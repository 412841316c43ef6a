/*
 * Builds a Firebird embedded-server connection string once, in the static constructor, and returns
 * the same string on every later call. It uses dialect 3, an empty password and the database path
 * from the developer settings.
 */
using System;
using System.IO;
using FirebirdSql.Data.FirebirdClient;

public static class FirebirdConnectionConfig
{
    private static readonly string connectionString;

    static FirebirdConnectionConfig()
    {
        FbConnectionStringBuilder builder = new FbConnectionStringBuilder
        {
            DataSource = ResourceStrings.GetMessage(-467416181),
            UserID = ResourceStrings.GetMessage(-467416165),
            Password = string.Empty,
            Database = AppSettingsStore.Instance.DeveloperGeneralSettings.GetExpandedDatabaseFilePath(),
            ServerType = FbServerType.Embedded,
            Dialect = 3
        };

        // The client library path differs only in its third segment, which is chosen by whether
        // the process runs as 64-bit.
        if (Environment.Is64BitProcess)
        {
            builder.ClientLibrary = Path.Combine(ResourceStrings.GetMessage(-467467869), ResourceStrings.GetMessage(-467416172), ResourceStrings.GetMessage(-467416134), ResourceStrings.GetMessage(-467416141));
        }
        else
        {
            builder.ClientLibrary = Path.Combine(ResourceStrings.GetMessage(-467467869), ResourceStrings.GetMessage(-467416172), ResourceStrings.GetMessage(-467416250), ResourceStrings.GetMessage(-467416141));
        }

        connectionString = builder.ToString();
    }

    public static string GetConnectionString()
    {
        return connectionString;
    }
}
