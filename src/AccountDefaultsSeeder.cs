/// <summary>
/// Schema migration that adds one column to a table and then indexes that column. Rolling back
/// changes nothing.
/// </summary>
[SchemaVersion(201805041553L, null)]
public sealed class AccountDefaultsSeeder : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(TextResources.AddColumnSql(ResourceStrings.Lookup(-467487854), ResourceStrings.Lookup(-467519728), ResourceStrings.Lookup(-467510207)), null);
        // Runs second because the index is built on the column added above.
        ExecuteSql(TextResources.CreateIndexSql(ResourceStrings.Lookup(-467487820), ResourceStrings.Lookup(-467487854), new string[] { ResourceStrings.Lookup(-467519728) }), null);
    }

    protected override void MigrateDown()
    {
    }
}
