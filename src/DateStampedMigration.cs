/// <summary>
/// Schema migration whose upgrade executes two SQL statements, each formatted from the same
/// looked-up template with two looked-up arguments; downgrading does nothing.
/// </summary>
[SchemaVersion(201711261351L, null)]
public sealed class DateStampedMigration : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467532650), ResourceStrings.Lookup(-467519020), ResourceStrings.Lookup(-467486007)), null);
        ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467532650), ResourceStrings.Lookup(-467519452), ResourceStrings.Lookup(-467507365)), null);
    }

    protected override void MigrateDown()
    {
    }
}
