/*
 * Runs four SQL statements, each built by substituting one resource value into a resource template
 * under a shared placeholder key. It then runs a fixed statement, and last a Dapper command with a
 * string pair, all inside the migration's transaction.
 */
using Dapper;

[SchemaVersion(201909251600L, null)]
public sealed class Migration201909251600 : MigrationBase
{
    protected override void MigrateUp()
    {
        // Each of the four calls pairs its own template with its own value but uses the same
        // placeholder key.
        this.ExecuteSql(TextResources.Substitute(ResourceStrings.Lookup(-467471899), ResourceStrings.Lookup(-467471969), new[] { ResourceStrings.Lookup(-467425756) }), null);
        this.ExecuteSql(TextResources.Substitute(ResourceStrings.Lookup(-467471938), ResourceStrings.Lookup(-467471969), new[] { ResourceStrings.Lookup(-467508455) }), null);
        this.ExecuteSql(TextResources.Substitute(ResourceStrings.Lookup(-467472048), ResourceStrings.Lookup(-467471969), new[] { ResourceStrings.Lookup(-467515236) }), null);
        this.ExecuteSql(TextResources.Substitute(ResourceStrings.Lookup(-467472118), ResourceStrings.Lookup(-467471969), new[] { ResourceStrings.Lookup(-467519260) }), null);
        this.ExecuteSql(ResourceStrings.Lookup(-467472084), null);
        // The same command text is used by the earlier migration, here with a different first
        // value in the pair.
        this.GetConnection().Execute(
            ResourceStrings.Lookup(-467511409),
            new ParameterPair<string, string>(ResourceStrings.Lookup(-467470358), ResourceStrings.Lookup(-467512065)),
            this.GetTransaction());
    }

    protected override void MigrateDown()
    {
    }
}
