/// <summary>
/// Schema migration for settings.
/// </summary>
[SchemaVersion(201701231248L, null)]
public sealed class SecondarySettingsSeeder : MigrationBase
{
    /// <summary>
    /// Applies the migration.
    /// </summary>
    protected override void MigrateUp()
    {
        // This is a single statement, and MigrateDown is empty, so reverting leaves it in place.
        ExecuteSql(TextResources.BuildValueSql(ResourceStrings.Lookup(-467417008), ResourceStrings.Lookup(-467418242), ResourceStrings.Lookup(-467507365)), null);
    }

    /// <summary>
    /// Reverts the migration.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
