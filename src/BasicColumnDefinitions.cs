/// <summary>
/// Schema migration that runs five alter scripts on one resolved table, then a reference script
/// linking it to another resolved name, then one index script per keyed column. TextResources
/// builds every script from ResourceStrings lookups, and each runs at once through ExecuteSql with
/// a null second argument.
/// </summary>
[SchemaVersion(201908221646L, null)]
public sealed class BasicColumnDefinitions : MigrationBase
{
    /// <summary>
    /// Resource keys of the thirteen columns that each get an index; every index script also takes
    /// the same lookup of -467471839 as its third argument.
    /// </summary>
    private static readonly int[] IndexedColumnKeys =
    {
        -467522994, -467522990, -467522972, -467523032, -467523017, -467522606, -467522568,
        -467522683, -467522743, -467522723, -467522690, -467522786, -467522779
    };

    protected override void MigrateUp()
    {
        string table = ResourceStrings.Lookup(-467509407);

        Execute(TextResources.AlterScript(table, ResourceStrings.Lookup(-467471708)));
        Execute(TextResources.AlterScript(table, ResourceStrings.Lookup(-467471807)));
        Execute(TextResources.AlterScript(table, ResourceStrings.Lookup(-467471761)));
        Execute(TextResources.AlterScript(table, ResourceStrings.Lookup(-467471754)));
        Execute(TextResources.AlterScript(table, ResourceStrings.Lookup(-467485347)));
        Execute(TextResources.ReferenceScript(table, ResourceStrings.Lookup(-467471843), ResourceStrings.Lookup(-467522651)));

        foreach (int key in IndexedColumnKeys)
            Execute(TextResources.IndexScript(table, ResourceStrings.Lookup(key), ResourceStrings.Lookup(-467471839)));
    }

    protected override void MigrateDown()
    {
    }

    private void Execute(string sql)
    {
        ExecuteSql(sql, null);
    }
}
