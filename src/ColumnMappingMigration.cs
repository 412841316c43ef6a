/// <summary>
/// Migration Date: 31.10.2018 14:59:00.
/// </summary>
[SchemaVersion(201810311459L, null)]
public sealed class ColumnMappingMigration : MigrationBase
{
    /// <summary>
    /// Runs twelve parameterless SQL statements in sequence; the first, third and every other
    /// alternate text is used as looked up, while each statement after it is first passed through
    /// TextResources.euy.
    /// </summary>
    protected override void MigrateUp()
    {
        ExecuteSql(ResourceStrings.Lookup(-467496041), null);
        ExecuteSql(TextResources.euy(ResourceStrings.Lookup(-467496941)), null);
        ExecuteSql(ResourceStrings.Lookup(-467496907), null);
        ExecuteSql(TextResources.euy(ResourceStrings.Lookup(-467495249)), null);
        ExecuteSql(ResourceStrings.Lookup(-467495359), null);
        ExecuteSql(TextResources.euy(ResourceStrings.Lookup(-467495109)), null);
        ExecuteSql(ResourceStrings.Lookup(-467495715), null);
        ExecuteSql(TextResources.euy(ResourceStrings.Lookup(-467495607)), null);
        ExecuteSql(ResourceStrings.Lookup(-467495581), null);
        ExecuteSql(TextResources.euy(ResourceStrings.Lookup(-467498014)), null);
        ExecuteSql(ResourceStrings.Lookup(-467498108), null);
        ExecuteSql(TextResources.euy(ResourceStrings.Lookup(-467498996)), null);
    }

    /// <summary>
    /// Left empty, so stepping back past this schema version reverses none of the statements run in
    /// MigrateUp.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
