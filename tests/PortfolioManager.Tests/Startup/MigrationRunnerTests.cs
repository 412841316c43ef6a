using System;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Dapper;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace PortfolioManager.Tests.Startup
{
    public class MigrationRunnerTests
    {
        [Fact]
        public void RunsPendingMigrationsInVersionOrderAndRecordsOnlyThoseThatSucceed()
        {
            using (TempDatabase database = new TempDatabase())
            {
                FailingNoteMigration.Fail = true;
                Assert.Throws<FbException>(() => Migrate(database));
                using (FbConnection connection = database.Open())
                {
                    // The note table comes first although its class is declared last; the failing
                    // step's insert was rolled back.
                    Assert.Equal(new[] { "first" }, connection.Query<string>("SELECT TEXT FROM TEST_NOTE ORDER BY ID"));
                    Assert.Equal(new long[] { 3, 5 }, RecordedVersions(connection));
                }

                FailingNoteMigration.Fail = false;
                Assert.Equal(1, Migrate(database));
                Assert.Equal(0, Migrate(database));
                using (FbConnection connection = database.Open())
                {
                    Assert.Equal(new[] { "first", "second" }, connection.Query<string>("SELECT TEXT FROM TEST_NOTE ORDER BY ID"));
                    Assert.Equal(new long[] { 3, 5, 9 }, RecordedVersions(connection));
                }
            }
        }

        [Fact]
        public void TheProgramsMigrationsStopAtTheFirstWhoseSqlIsHiddenAndRecordNothing()
        {
            using (TempDatabase database = new TempDatabase())
            {
                Assert.Throws<FbException>(() => Migrate(database, typeof(MigrationBase).Assembly));
                using (FbConnection connection = database.Open())
                {
                    Assert.Empty(RecordedVersions(connection));
                }
            }
        }

        [Fact]
        public void TheSecurityParentChildMigrationInsertsItsRow()
        {
            using (TempDatabase database = new TempDatabase())
            using (FbConnection connection = database.Open())
            {
                connection.Execute("CREATE TABLE SecurityParentChild (ParentId INTEGER, ChildId INTEGER)");
                IMigrationRunner<DbConnection> migration = new ExecuteSqlMigration();
                migration.RunMigration(new ClientContext<DbConnection>(connection, new ActivityLogger(), MigrationDirection.Up));

                Assert.Equal((1, 1), connection.QuerySingle<(int, int)>("SELECT ParentId, ChildId FROM SecurityParentChild"));
            }
        }

        private static int Migrate(TempDatabase database)
        {
            return Migrate(database, typeof(MigrationRunnerTests).Assembly);
        }

        private static int Migrate(TempDatabase database, Assembly assembly)
        {
            using (FbConnection connection = new FbConnection(database.ConnectionString))
            {
                MigrationRunner runner = new MigrationRunner(assembly, new QueryTextBuilder(connection), new ActivityLogger());
                runner.EnsureVersionTable();
                return runner.MigrateToLatest();
            }
        }

        private static long[] RecordedVersions(FbConnection connection)
        {
            string table = new QueryTextBuilder(connection).GetLabel();
            return connection.Query<long>("SELECT VERSION FROM " + table + " ORDER BY VERSION").ToArray();
        }
    }

    [SchemaVersion(5)]
    public sealed class InsertNoteMigration : MigrationBase
    {
        protected override void MigrateUp()
        {
            GetConnection().Execute("INSERT INTO TEST_NOTE (ID, TEXT) VALUES (@Id, @Text)", new { Id = 1, Text = "first" }, GetTransaction());
        }

        protected override void MigrateDown()
        {
        }
    }

    [SchemaVersion(9)]
    public sealed class FailingNoteMigration : MigrationBase
    {
        public static bool Fail;

        protected override void MigrateUp()
        {
            GetConnection().Execute("INSERT INTO TEST_NOTE (ID, TEXT) VALUES (@Id, @Text)", new { Id = 2, Text = "second" }, GetTransaction());
            if (Fail)
            {
                ExecuteSql("SELECT NOTHING FROM NO_SUCH_TABLE", null);
            }
        }

        protected override void MigrateDown()
        {
        }
    }

    [SchemaVersion(3)]
    public sealed class CreateNoteTableMigration : MigrationBase
    {
        protected override void MigrateUp()
        {
            ExecuteSql("CREATE TABLE TEST_NOTE (ID INTEGER NOT NULL PRIMARY KEY, TEXT VARCHAR(20))", null);
        }

        protected override void MigrateDown()
        {
        }
    }
}
