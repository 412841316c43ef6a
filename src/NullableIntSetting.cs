/// <summary>
/// A schema migration that runs one SQL statement, built from looked-up resource strings, on
/// upgrade and does nothing on downgrade.
/// </summary>
[SchemaVersion(201804181221L, null)]
public sealed class NullableIntSetting : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(TextResources.eut(ResourceStrings.Lookup(-467426671), ResourceStrings.Lookup(-467485338), ResourceStrings.Lookup(-467485321)), null);
    }

    protected override void MigrateDown()
    {
    }
}
