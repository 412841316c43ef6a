/// <summary>
/// Applies one schema step: MigrateUp passes two string parameter definitions, Value and then Path,
/// to ExecuteSql, and the attribute tags the step's version.
/// </summary>
[SchemaVersion(201809121149L, null)]
public sealed class SettingsMigration : MigrationBase
{
    protected override void MigrateUp()
    {
        this.ExecuteSql(TextResources.BuildParameterDefinition(@"Value", @"System.String", new string[]
        {
           @"Json String"
        }), null);
        this.ExecuteSql(TextResources.BuildParameterDefinition(@"Path", @"System.String", new string[]
        {
           @"Json Path"
        }), null);
    }

    protected override void MigrateDown()
    {
    }
}
