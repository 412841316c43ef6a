/// <summary>
/// Applies a schema migration that runs three SQL scripts loaded from text resources, in the order
/// listed; going down does nothing, so a rollback leaves their changes in place.
/// </summary>
[SchemaVersion(201909251558L, null)]
public sealed class ImportTickersDefaults : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(TextResources.GetText(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467519348)), default(int?));
        ExecuteSql(TextResources.GetText(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467425756)), default(int?));
        ExecuteSql(TextResources.GetText(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467519338)), default(int?));
    }

    protected override void MigrateDown()
    {
    }
}
