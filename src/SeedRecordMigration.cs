/*
 * Runs one SQL statement, then a Dapper command on the same connection and transaction, passing a
 * ParameterPair of a looked-up string and 13.
 */
using Dapper;

/// <summary>
/// Migration Date: 06.08.2019 21:26:00.
/// </summary>
[SchemaVersion(201908062126L, null)]
public sealed class SeedRecordMigration : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(ResourceStrings.Lookup(-467499681), null);
        GetConnection().Execute(ResourceStrings.Lookup(-467469469), new ParameterPair<string, int>(ResourceStrings.Lookup(-467470093), 13), GetTransaction());
    }

    protected override void MigrateDown()
    {
    }
}
