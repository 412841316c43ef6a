/// <summary>
/// A schema migration that runs three SQL statements from the resource string table, in order, when
/// upgrading. Downgrading does nothing.
/// </summary>
[SchemaVersion(201703231702L, null)]
public sealed class DefaultSettings2 : MigrationBase
{
    protected override void MigrateUp()
    {
        this.ExecuteSql(ResourceStrings.Lookup(-467509864), null);
        this.ExecuteSql(ResourceStrings.Lookup(-467512668), null);
        this.ExecuteSql(ResourceStrings.Lookup(-467512406), null);
    }

    protected override void MigrateDown()
    {
    }
}
