/// <summary>
/// A schema migration that, when applied, runs three SQL statements in turn, each built from its
/// own resource template filled with the same two resource arguments.
/// </summary>
[SchemaVersion(201907311536L, null)]
public sealed class NullableValueSetter : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(TextResources.Format(ResourceStrings.GetMessage(-467415460), ResourceStrings.GetMessage(-467415277), ResourceStrings.GetMessage(-467510207)), null);
        ExecuteSql(TextResources.Format(ResourceStrings.GetMessage(-467415217), ResourceStrings.GetMessage(-467415277), ResourceStrings.GetMessage(-467510207)), null);
        ExecuteSql(TextResources.Format(ResourceStrings.GetMessage(-467510088), ResourceStrings.GetMessage(-467415277), ResourceStrings.GetMessage(-467510207)), null);
    }

    /// <summary>
    /// Rolling back changes nothing in the database, so whatever the three statements applied stays
    /// in place.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
