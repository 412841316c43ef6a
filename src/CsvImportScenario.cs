/// <summary>
/// Schema migration that, on upgrade, runs two SQL scripts loaded from text resources; they share
/// the first and third lookup keys and differ only in the second. Downgrading does nothing.
/// </summary>
[SchemaVersion(201707201624L, null)]
public sealed class CsvImportScenario : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(TextResources.GetScript(ResourceStrings.GetMessage(-467415163), ResourceStrings.GetMessage(-467516040), ResourceStrings.GetMessage(-467516073)), null);
        ExecuteSql(TextResources.GetScript(ResourceStrings.GetMessage(-467415163), ResourceStrings.GetMessage(-467516156), ResourceStrings.GetMessage(-467516073)), null);
    }

    protected override void MigrateDown()
    {
    }
}
