/*
 * A schema migration whose upward step deletes rows from one filter table with a single
 * parameterised Dapper command.
 */
using Dapper;

[SchemaVersion(201805041554, null)]
public sealed class SqlExecuteMigration : MigrationBase
{
    protected override void MigrateUp()
    {
        // Passing GetTransaction() runs the delete inside the migration's transaction rather than
        // as a separate autocommitted command.
        GetConnection().Execute("DELETE FROM REQUESTURITEMPLATERESULTIDENTIFIERFILTER WHERE REQUESTURITEMPLATERESULTIDENTIFIERFILTERID = @REQUESTURITEMPLATERESULTIDENTIFIERFILTERID;", new
        {
            REQUESTURITEMPLATERESULTIDENTIFIERFILTERID = false
        }, GetTransaction());
    }

    protected override void MigrateDown()
    {
    }
}
