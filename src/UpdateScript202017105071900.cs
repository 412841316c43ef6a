/// <summary>
/// Schema migration tagged 201705071900 that runs one SQL statement built by FormatScript from
/// three resource strings; MigrateDown does nothing.
/// </summary>
[SchemaVersion(201705071900L, null)]
public sealed class UpdateScript202017105071900 : MigrationBase
{
    protected override void MigrateUp()
    {
        var sql = TextResources.FormatScript(ResourceStrings.Lookup(-467519260),
                                             ResourceStrings.Lookup(-467515617),
                                             ResourceStrings.Lookup(-467519338));
        this.ExecuteSql(sql, null);
    }

    protected override void MigrateDown()
    {
    }
}
