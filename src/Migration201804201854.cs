/*
 * Two schema migrations, each keyed by the version in its attribute. Each runs SQL from the
 * resource strings on upgrade and does nothing on downgrade.
 */
using Dapper;

[SchemaVersion(201804201854L, null)]
public sealed class Migration201804201854 : MigrationBase {

    #region Methods
    protected override void MigrateUp() {
        this.ExecuteSql(ResourceStrings.Lookup(-467485415), null);
        // Passing the migration's transaction runs this Dapper statement inside it. The anonymous
        // object's properties bind as Parameter1 and Parameter2.
        this.GetConnection().Execute(ResourceStrings.Lookup(-467511409), new {Parameter1=ResourceStrings.Lookup(-467487778), Parameter2=ResourceStrings.Lookup(-467512065)}, this.GetTransaction());
    }

    protected override void MigrateDown() {
    }
    #endregion

}

[SchemaVersion(201701232043L, null)]
public sealed class Migration201701232043 : MigrationBase {

    #region Methods
    protected override void MigrateUp() {
        this.ExecuteSql(ResourceStrings.Lookup(-467507926), null);
        // The lookup yields a text-resource key, and the SQL that runs is the text stored under
        // that key.
        this.ExecuteSql(TextResources.GetText(ResourceStrings.Lookup(-467511095)), null);
    }

    protected override void MigrateDown() {
    }
    #endregion

}
