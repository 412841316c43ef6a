/*
 * Schema migration that runs one SQL statement, then uses Dapper to execute a parameterized
 * statement. That statement runs on the migration's connection and transaction and binds a named
 * parameter to 26.
 */
using Dapper;

[SchemaVersion(201908221643L, null)]
public sealed class PrimaryKeyMigration : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(ResourceStrings.Lookup(-467468623), null);
        SqlMapper.Execute(GetConnection(), ResourceStrings.Lookup(-467469469), new ParameterPair<string, int>(ResourceStrings.Lookup(-467468539), 26), GetTransaction());
    }

    protected override void MigrateDown()
    {
    }
}
