/// <summary>
/// Schema migration tagged 202008121607 that runs four SQL statements in sequence. Each statement
/// is built by FormatUpdateScript from the same first and third resource strings and a different
/// second one. MigrateDown does nothing, so moving down past this version leaves the changes in
/// place.
/// </summary>
[SchemaVersion(202008121607L, null)]
public sealed class UpdateScript202008121607 : MigrationBase
{
    protected override void MigrateUp()
    {
        var sql = TextResources.FormatUpdateScript(ResourceStrings.Lookup(-467415163),
                                                   ResourceStrings.Lookup(-467470430),
                                                   ResourceStrings.Lookup(-467470519));
        // Runs before the three similar statements below, each of which passes null as its second
        // argument.
        this.ExecuteSql(sql, null);

        this.ExecuteSql(TextResources.FormatUpdateScript(ResourceStrings.Lookup(-467415163),
                                                         ResourceStrings.Lookup(-467470512),
                                                         ResourceStrings.Lookup(-467470519)), null);
        this.ExecuteSql(TextResources.FormatUpdateScript(ResourceStrings.Lookup(-467415163),
                                                         ResourceStrings.Lookup(-467470466),
                                                         ResourceStrings.Lookup(-467470519)), null);
        this.ExecuteSql(TextResources.FormatUpdateScript(ResourceStrings.Lookup(-467415163),
                                                         ResourceStrings.Lookup(-467470588),
                                                         ResourceStrings.Lookup(-467470519)), null);
    }

    protected override void MigrateDown()
    {
    }
}
