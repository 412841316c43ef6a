/*
 * Schema migration whose upgrade executes one stored statement with a single integer parameter of
 * 0 inside the migration's transaction.
 */
using Dapper;

/// <summary>
/// Database maintenance.
/// </summary>
[SchemaVersionAttribute(201706141644, null)]
public sealed class SqlExecutionCommand : MigrationBase {
    /// <inheritdoc/>
    protected override void MigrateUp() {
        GetConnection().Execute(ResourceStrings.Lookup(-467515610), new SingleValueTuple<int>(0), GetTransaction());
    }

    /// <inheritdoc/>
    protected override void MigrateDown() {
    }
}
