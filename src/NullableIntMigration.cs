/// <summary>
/// Schema migration that, on upgrade, runs one SQL statement and then one formatted statement
/// template twice, each time with a different argument. Downgrade does nothing.
/// </summary>
[SchemaVersion(201706211615L, null)]
public sealed class NullableIntMigration : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(ResourceStrings.Lookup(-467516311), null);
        ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467415926), ResourceStrings.Lookup(-467516001)), null);
        ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467415926), ResourceStrings.Lookup(-467515987)), null);
    }

    protected override void MigrateDown()
    {
    }
}
