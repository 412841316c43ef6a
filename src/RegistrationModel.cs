/// <summary>
/// The statements run in the order listed, the first six through eup and the last six through euq.
/// </summary>
[SchemaVersion(201810311502L, null)]
public sealed class RegistrationModel : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(TextResources.eup(ResourceStrings.Lookup(-467495960)), null);
        ExecuteSql(TextResources.eup(ResourceStrings.Lookup(-467493499)), null);
        ExecuteSql(TextResources.eup(ResourceStrings.Lookup(-467496420)), null);
        ExecuteSql(TextResources.eup(ResourceStrings.Lookup(-467496326)), null);
        ExecuteSql(TextResources.eup(ResourceStrings.Lookup(-467486937)), null);
        ExecuteSql(TextResources.eup(ResourceStrings.Lookup(-467496394)), null);
        ExecuteSql(TextResources.euq(ResourceStrings.Lookup(-467499271)), null);
        ExecuteSql(TextResources.euq(ResourceStrings.Lookup(-467493431)), null);
        ExecuteSql(TextResources.euq(ResourceStrings.Lookup(-467499373)), null);
        ExecuteSql(TextResources.euq(ResourceStrings.Lookup(-467499339)), null);
        ExecuteSql(TextResources.euq(ResourceStrings.Lookup(-467499409)), null);
        ExecuteSql(TextResources.euq(ResourceStrings.Lookup(-467499519)), null);
    }

    /// <summary>
    /// Empty, so rolling this version back leaves the schema changes in place.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
