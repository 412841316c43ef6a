/// <summary>
/// Schema migration creating the initial objects.
/// </summary>
[SchemaVersion(201809121147L, null)]
public sealed class InitialDataSeeder : MigrationBase
{
    /// <summary>
    /// Applies the migration.
    /// </summary>
    protected override void MigrateUp()
    {
        // The table name is looked up once and reused by the table, column and index statements
        // below, so all of them address the same table.
        string tableName = ResourceStrings.Lookup(-467415364);
        ExecuteSql(TextResources.BuildSql(ResourceStrings.Lookup(-467486370)), null);
        ExecuteSql(TextResources.BuildSql(ResourceStrings.Lookup(-467492877)), null);
        // The table is created first because the column and index statements that follow refer to
        // this same table.
        ExecuteSql(TextResources.BuildTableSql(tableName, ResourceStrings.Lookup(-467492963)), null);
        ExecuteSql(TextResources.BuildColumnSql(tableName, ResourceStrings.Lookup(-467417021)), null);
        ExecuteSql(TextResources.BuildColumnSql(tableName, ResourceStrings.Lookup(-467492931)), null);
        // The index covers these two columns, in the order listed.
        string[] indexColumns = { ResourceStrings.Lookup(-467430428), ResourceStrings.Lookup(-467508455) };
        ExecuteSql(TextResources.BuildIndexSql(ResourceStrings.Lookup(-467493042), tableName, indexColumns), null);
    }

    /// <summary>
    /// Reverts the migration.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
