/// <summary>
/// Schema migration whose upgrade joins three SQL fragments, looked up from resource strings, into
/// one script and runs it with a null integer argument.
/// </summary>
[SchemaVersion(201706262045L, null)]
public sealed class InitialDataMigration : MigrationBase
{
    protected override void MigrateUp()
    {
        string sql = TextResources.Concat(ResourceStrings.Lookup(-467415926), ResourceStrings.Lookup(-467515971), ResourceStrings.Lookup(-467521458));
        ExecuteSql(sql, default(int?));
    }

    protected override void MigrateDown()
    {
    }
}
