/*
 * Runs two resource-held SQL statements, then a parameterized command through Dapper with one
 * string pair, all inside the migration's transaction.
 */
using Dapper;

[SchemaVersion(201704191637L, null)]
public sealed class Migration201704191637 : MigrationBase
{
    protected override void MigrateUp()
    {
        this.ExecuteSql(ResourceStrings.Lookup(-467512857), null);
        // This statement's text is expanded before it is executed.
        this.ExecuteSql(TextResources.Expand(ResourceStrings.Lookup(-467511327)), null);
        // Passing the migration's transaction keeps this command in the same unit of work as the
        // statements above.
        this.GetConnection().Execute(
            ResourceStrings.Lookup(-467511409),
            new ParameterPair<string, string>(ResourceStrings.Lookup(-467511499), ResourceStrings.Lookup(-467512065)),
            this.GetTransaction());
    }

    protected override void MigrateDown()
    {
    }
}
