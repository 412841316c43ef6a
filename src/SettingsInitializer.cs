/// <summary>
/// A schema migration tagged with a numeric version; its up step builds nine SQL statements by
/// passing looked-up resource strings to TextResources helpers and runs them one after another
/// through ExecuteSql, each with a null int? argument.
/// </summary>
[SchemaVersion(201703231701L, null)]
public sealed class SettingsInitializer : MigrationBase {
    protected override void MigrateUp() {
        // The first six statements share -467510088 as their first lookup and the last three share
        // -467415217, while -467416695 recurs across both groups.
        string sql = TextResources.euu(ResourceStrings.Lookup(-467510088), ResourceStrings.Lookup(-467520510), ResourceStrings.Lookup(-467510207));
        this.ExecuteSql(sql, default(int?));
        this.ExecuteSql(TextResources.eut(ResourceStrings.Lookup(-467510088), ResourceStrings.Lookup(-467510189), ResourceStrings.Lookup(-467520407)), default(int?));
        this.ExecuteSql(TextResources.eut(ResourceStrings.Lookup(-467510088), ResourceStrings.Lookup(-467423990), ResourceStrings.Lookup(-467415828)), default(int?));
        this.ExecuteSql(TextResources.euu(ResourceStrings.Lookup(-467510088), ResourceStrings.Lookup(-467416695), ResourceStrings.Lookup(-467510169)), default(int?));
        this.ExecuteSql(TextResources.euv(ResourceStrings.Lookup(-467510088), ResourceStrings.Lookup(-467416695), ResourceStrings.Lookup(-467510160), ResourceStrings.Lookup(-467416695), ResourceStrings.Lookup(-467508864)), default(int?));
        // euw takes an extra string array, here holding one looked-up string.
        this.ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467510230), ResourceStrings.Lookup(-467510088), new string[] { ResourceStrings.Lookup(-467416695) }), default(int?));
        this.ExecuteSql(TextResources.euu(ResourceStrings.Lookup(-467415217), ResourceStrings.Lookup(-467416695), ResourceStrings.Lookup(-467510169)), default(int?));
        this.ExecuteSql(TextResources.euv(ResourceStrings.Lookup(-467415217), ResourceStrings.Lookup(-467416695), ResourceStrings.Lookup(-467509812), ResourceStrings.Lookup(-467416695), ResourceStrings.Lookup(-467508864)), default(int?));
        this.ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467509786), ResourceStrings.Lookup(-467415217), new string[] { ResourceStrings.Lookup(-467416695) }), default(int?));
    }

    protected override void MigrateDown() {
    }
}
