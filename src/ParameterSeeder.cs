using System;

using Dapper;

/// <summary>
/// Applies parameter scripts in a fixed order: scripts, columns, one statement, index, table, rows,
/// column copies, then a version record.
/// </summary>
[SchemaVersion(201808151440L, null)]
public sealed class ParameterSeeder : MigrationBase
{
    /// <summary>
    /// Each id resolves to a resource script that runs as it stands, in array order.
    /// </summary>
    private static readonly int[] ScriptIds =
    {
        -467489432, -467489534, -467489500, -467492130, -467492097,
        -467492207, -467492172, -467492242, -467492352,
    };

    /// <summary>
    /// Each row pairs two resource ids that feed the column and copy scripts.
    /// </summary>
    private static readonly int[,] ColumnIds =
    {
        { -467492313, -467491903 },
        { -467491846, -467491967 },
        { -467491929, -467492026 },
        { -467491976, -467492069 },
        { -467492035, -467492641 },
        { -467492624, -467492707 },
        { -467492687, -467492781 },
        { -467492748, -467492847 },
        { -467492811, -467492394 },
        { -467492470, -467492457 },
        { -467492533, -467492504 },
        { -467492606, -467492576 },
        { -467491110, -467491076 },
        { -467491178, -467491256 },
        { -467491230, -467491326 },
    };

    /// <summary>
    /// Each row pairs a resource id for the insert script with the single value inserted.
    /// </summary>
    private static readonly int[,] RowIds =
    {
        { -467490995, -467417642 },
        { -467491070, -467418064 },
        { -467491036, -467417993 },
        { -467491618, -467508455 },
        { -467491597, -467417612 },
        { -467491691, -467515236 },
        { -467491761, -467418028 },
        { -467491743, -467418096 },
        { -467491813, -467417021 },
    };

    /// <summary>
    /// Left empty, so rolling back leaves the seeded schema and rows in place.
    /// </summary>
    protected override void MigrateDown()
    {
    }

    protected override void MigrateUp()
    {
        foreach (var id in ScriptIds)
        {
            this.ExecuteSql(TextResources.GetScript(ResourceStrings.Lookup(id)), null);
        }

        for (var i = 0; i < ColumnIds.GetLength(0); i++)
        {
            this.ExecuteSql(
                TextResources.GetColumnScript(
                    ResourceStrings.Lookup(ColumnIds[i, 0]),
                    ResourceStrings.Lookup(ColumnIds[i, 1])),
                null);
        }

        this.ExecuteSql(ResourceStrings.Lookup(-467491292), null);
        this.ExecuteSql(
            TextResources.GetIndexScript(ResourceStrings.Lookup(-467490830), ResourceStrings.Lookup(-467490920)),
            null);
        // The table must exist before the row inserts below name it.
        this.ExecuteSql(TextResources.GetTableScript(ResourceStrings.Lookup(-467490886)), null);

        var tableName = ResourceStrings.Lookup(-467490969);

        for (var i = 0; i < RowIds.GetLength(0); i++)
        {
            this.ExecuteSql(
                TextResources.GetInsertScript(
                    ResourceStrings.Lookup(RowIds[i, 0]),
                    tableName,
                    new[] { ResourceStrings.Lookup(RowIds[i, 1]) }),
                null);
        }

        var columnType = ResourceStrings.Lookup(-467508864);

        // Copies run after the rows are inserted, reusing the same column pairs and one column
        // type for both sides.
        for (var i = 0; i < ColumnIds.GetLength(0); i++)
        {
            this.ExecuteSql(
                TextResources.GetCopyScript(
                    ResourceStrings.Lookup(ColumnIds[i, 0]),
                    columnType,
                    ResourceStrings.Lookup(ColumnIds[i, 1]),
                    tableName,
                    columnType),
                null);
        }

        // Runs on the migration's transaction so the version record commits or rolls back with the
        // scripts above.
        this.GetConnection().Execute(
            sql: ResourceStrings.Lookup(-467507628),
            param:
                new
                {
                    Id = ResourceStrings.Lookup(-467491779),
                    Version = ResourceStrings.Lookup(-467491341),
                },
            transaction: this.GetTransaction());
    }
}
