/// <summary>
/// Schema migration that runs two SQL statements held in resources on upgrade, the second after
/// text resolution; downgrade does nothing.
/// </summary>
[SchemaVersion(201809121148L, null)]
public sealed class ProfileSetup : MigrationBase {
    protected override void MigrateUp() {
        this.ExecuteSql(ResourceStrings.GetMessage(-467493010), null);
        this.ExecuteSql(TextResources.Resolve(ResourceStrings.GetMessage(-467493431)), null);
    }

    protected override void MigrateDown() { }
}
