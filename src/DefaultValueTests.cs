/// <summary>
/// Applies a schema migration whose up step runs two SQL statements, each formatted from one shared
/// looked-up template and two more looked-up arguments.
/// </summary>
[SchemaVersion(201801191701L, null)]
public sealed class DefaultValueTests : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467415163), ResourceStrings.Lookup(-467516040), ResourceStrings.Lookup(-467520267)), null);
        ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467415163), ResourceStrings.Lookup(-467516156), ResourceStrings.Lookup(-467520353)), null);
    }

    protected override void MigrateDown()
    {
    }
}
