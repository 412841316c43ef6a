/// <summary>
/// Schema migration whose upgrade runs one SQL script looked up from resource strings.
/// </summary>
[SchemaVersion(201904041444L, null)]
public sealed class PropertyDefaults : MigrationBase {
    protected override void MigrateUp() {
        ExecuteSql(ResourceStrings.Lookup(-467499461), null);
    }

    protected override void MigrateDown() {
    }
}
