[SchemaVersion(201808142008L, null)]
public sealed class NullableArgumentTestCase : MigrationBase
{
    protected override void MigrateUp()
    {
        // The SQL text comes from the resource lookup by this key.
        ExecuteSql(ResourceStrings.Lookup(-467487743), null);
    }

    /// <summary>
    /// Rolling back this version does nothing to the schema.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
