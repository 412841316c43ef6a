using System.IO;
using Dapper;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace PortfolioManager.Tests.Startup
{
    public class PortfolioFileRotatorTests
    {
        [Fact]
        public void RestoresTheDatabaseFromItsNewestBackup()
        {
            using (TempDatabase database = new TempDatabase())
            {
                Execute(database, "CREATE TABLE NOTE (TEXT VARCHAR(20))");
                Execute(database, "INSERT INTO NOTE (TEXT) VALUES ('kept')");
                PortfolioFileRotator rotator = new PortfolioFileRotator(database.DatabasePath, Path.Combine(database.Folder, "Backups"), 3);
                Assert.False(rotator.RestoreBackup(0));

                // The backup names come from a hidden format, so the backup is put where the
                // rotator looks for its newest one.
                Directory.CreateDirectory(Path.GetDirectoryName(rotator.GetBackupPaths()[0]));
                File.Copy(database.DatabasePath, rotator.GetBackupPaths()[0]);
                Execute(database, "INSERT INTO NOTE (TEXT) VALUES ('lost')");

                Assert.True(rotator.RestoreBackup(0));
                using (FbConnection connection = database.Open())
                {
                    Assert.Equal(new[] { "kept" }, connection.Query<string>("SELECT TEXT FROM NOTE"));
                }
            }
        }

        private static void Execute(TempDatabase database, string sql)
        {
            using (FbConnection connection = database.Open())
            {
                connection.Execute(sql);
            }
        }
    }
}
