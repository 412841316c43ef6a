/// <summary>
/// Schema update which sets default values.
/// </summary>
[SchemaVersion(201706141643L, null)]
public sealed class DefaultValueUpdate : MigrationBase
{
    protected override void MigrateUp()
    {
        // Three resource strings are combined into one SQL statement, which runs when this schema
        // version is applied.
        string statement = TextResources.Compose(
            ResourceStrings.Lookup(-467519300),
            ResourceStrings.Lookup(-467519097),
            ResourceStrings.Lookup(-467507365));
        // Runs with no parameters passed.
        ExecuteSql(statement, null);
    }

    protected override void MigrateDown()
    {
    }
}
