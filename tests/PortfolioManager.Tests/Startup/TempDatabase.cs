using System;
using System.IO;
using FirebirdSql.Data.FirebirdClient;

namespace PortfolioManager.Tests.Startup
{
    /// <summary>
    /// A new embedded Firebird database file in a temporary folder, removed on Dispose.
    /// </summary>
    internal sealed class TempDatabase : IDisposable
    {
        public TempDatabase()
        {
            Folder = Path.Combine(Path.GetTempPath(), "pm-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            DatabasePath = Path.Combine(Folder, "PORTFOLIO_MANAGER.FDB");
            ConnectionString = new FbConnectionStringBuilder
            {
                ServerType = FbServerType.Embedded,
                ClientLibrary = "libfbclient.so.2",
                Database = DatabasePath,
                UserID = "SYSDBA",
                Dialect = 3,
                Pooling = false
            }.ToString();
            FbConnection.CreateDatabase(ConnectionString);
        }

        public string Folder { get; }

        public string DatabasePath { get; }

        public string ConnectionString { get; }

        public FbConnection Open()
        {
            FbConnection connection = new FbConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
