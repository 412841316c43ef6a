/// <summary>
/// Schema migration that runs six SQL statements from resource strings on upgrade. The last three
/// are each formatted from a template and one value.
/// </summary>
[SchemaVersion(201907311537L, null)]
public sealed class DefaultsInitializer : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(ResourceStrings.Lookup(-467499257), null);
        ExecuteSql(ResourceStrings.Lookup(-467499890), null);
        ExecuteSql(ResourceStrings.Lookup(-467499914), null);
        // Each of these formats gets its own value plus a one-element array holding the same
        // string in all three calls.
        ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467499543), ResourceStrings.Lookup(-467415460), new string[] { ResourceStrings.Lookup(-467415277) }), null);
        ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467499645), ResourceStrings.Lookup(-467415217), new string[] { ResourceStrings.Lookup(-467415277) }), null);
        ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467499611), ResourceStrings.Lookup(-467510088), new string[] { ResourceStrings.Lookup(-467415277) }), null);
    }

    /// <summary>
    /// Downgrade is empty, so these statements are not undone.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
