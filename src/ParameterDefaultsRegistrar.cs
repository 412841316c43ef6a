/// <summary>
/// Schema migration whose upgrade runs a fixed list of SQL statements in array order. Each
/// statement's text is found by resolving a resource id to a key and that key to text.
/// </summary>
[SchemaVersion(201805111621L, null)]
public sealed class ParameterDefaultsRegistrar : MigrationBase
{
    private static readonly int[] statementIds =
    {
        -467487048,
        -467487144,
        -467487131,
        -467487206,
        -467487173,
        -467486757,
        -467486726,
        -467486841,
        -467486809,
        -467486906,
        -467486879,
        -467486976,
        -467486937,
        -467487527,
        -467487491,
        -467485532,
        -467518776
    };

    protected override void MigrateUp()
    {
        foreach (var statementId in statementIds)
        {
            ExecuteSql(TextResources.GetText(ResourceStrings.Lookup(statementId)), null);
        }
    }

    /// <summary>
    /// Empty, so rolling back does not undo those statements.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
