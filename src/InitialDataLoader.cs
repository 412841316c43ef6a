/// <summary>
/// Schema migration whose upgrade runs one SQL script read from resource strings; downgrade does
/// nothing.
/// </summary>
[SchemaVersion(201808151823L, null)]
public sealed class InitialDataLoader : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(ResourceStrings.GetMessage(-467491395), null);
    }

    protected override void MigrateDown()
    {
    }
}
