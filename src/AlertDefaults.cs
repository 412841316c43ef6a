/// <summary>
/// Schema migration whose upgrade runs two SQL statements taken from resource lookups; its
/// downgrade does nothing.
/// </summary>
[SchemaVersion(201908062127L, null)]
public sealed class AlertDefaults : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(ResourceStrings.Lookup(-467470262), default(int?));
        ExecuteSql(TextResources.Resolve(ResourceStrings.Lookup(-467468654)), default(int?));
    }

    protected override void MigrateDown()
    {
    }
}
