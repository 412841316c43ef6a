/// <summary>
/// Schema migration that creates four tables and two generators, then applies the same pattern of
/// changes to two tables: alter and constraint scripts mixed with standalone statement scripts. All
/// script text comes from TextResources filled with ResourceStrings lookups, and each script runs
/// immediately through ExecuteSql, so the order of calls is the order the database receives them.
/// </summary>
[SchemaVersion(201704191703L, null)]
public sealed class ExtendedColumnDefinitions : MigrationBase
{
    protected override void MigrateUp()
    {
        // Each key resolves to the name passed to one table creation script, giving one table per
        // key.
        foreach (int key in new[] { -467517344, -467517432, -467517399, -467516989 })
            Execute(TextResources.TableScript(ResourceStrings.Lookup(key)));

        Execute(TextResources.GeneratorScript(ResourceStrings.Lookup(-467515343)));
        Execute(TextResources.GeneratorScript(ResourceStrings.Lookup(-467514335)));

        // Both table names are resolved once and reused by every later script that targets them.
        string firstTable = ResourceStrings.Lookup(-467509726);
        string secondTable = ResourceStrings.Lookup(-467509407);

        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467516955)));
        // In these four alter calls the resolved string comes first and the table name second, the
        // reverse of the calls further down; each call follows its own statement script.
        Execute(TextResources.AlterScript(ResourceStrings.Lookup(-467416001), firstTable));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467517032)));
        Execute(TextResources.AlterScript(ResourceStrings.Lookup(-467416001), secondTable));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467517006)));
        Execute(TextResources.AlterScript(ResourceStrings.Lookup(-467514732), firstTable));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467517100)));
        Execute(TextResources.AlterScript(ResourceStrings.Lookup(-467514732), secondTable));

        // The second table's block below repeats this sequence. Eight of the twelve alter keys are
        // shared between the two blocks, while all of the constraint and statement keys differ.
        Execute(TextResources.AlterScript(firstTable, ResourceStrings.Lookup(-467432625)));
        Execute(TextResources.AlterScript(firstTable, ResourceStrings.Lookup(-467518076)));
        Execute(TextResources.ConstraintScript(firstTable, ResourceStrings.Lookup(-467517170)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467517139)));
        Execute(TextResources.AlterScript(firstTable, ResourceStrings.Lookup(-467417021)));
        Execute(TextResources.ConstraintScript(firstTable, ResourceStrings.Lookup(-467515710)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467515676)));
        Execute(TextResources.AlterScript(firstTable, ResourceStrings.Lookup(-467519260)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467515746)));
        Execute(TextResources.AlterScript(firstTable, ResourceStrings.Lookup(-467415234)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467509334)));
        Execute(TextResources.AlterScript(firstTable, ResourceStrings.Lookup(-467425756)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467509280)));
        // Five alters run back to back here, with no statement script between them.
        foreach (int key in new[] { -467509286, -467515714, -467515827, -467415430, -467523203 })
            Execute(TextResources.AlterScript(firstTable, ResourceStrings.Lookup(key)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467515824)));
        Execute(TextResources.AlterScript(firstTable, ResourceStrings.Lookup(-467508455)));

        // Same order as the first table's block: two alters, a constraint, then statement scripts
        // each followed by alters.
        Execute(TextResources.AlterScript(secondTable, ResourceStrings.Lookup(-467432625)));
        Execute(TextResources.AlterScript(secondTable, ResourceStrings.Lookup(-467518076)));
        Execute(TextResources.ConstraintScript(secondTable, ResourceStrings.Lookup(-467515789)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467515883)));
        Execute(TextResources.AlterScript(secondTable, ResourceStrings.Lookup(-467417021)));
        Execute(TextResources.ConstraintScript(secondTable, ResourceStrings.Lookup(-467515441)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467515423)));
        Execute(TextResources.AlterScript(secondTable, ResourceStrings.Lookup(-467519260)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467515493)));
        Execute(TextResources.AlterScript(secondTable, ResourceStrings.Lookup(-467415234)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467510138)));
        Execute(TextResources.AlterScript(secondTable, ResourceStrings.Lookup(-467510044)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467510078)));
        foreach (int key in new[] { -467509457, -467515459, -467515559, -467415430, -467523203 })
            Execute(TextResources.AlterScript(secondTable, ResourceStrings.Lookup(key)));
        Execute(TextResources.StatementScript(ResourceStrings.Lookup(-467515547)));
        Execute(TextResources.AlterScript(secondTable, ResourceStrings.Lookup(-467508455)));
    }

    protected override void MigrateDown()
    {
    }

    /// <summary>
    /// Every script in this migration passes through here, with null as ExecuteSql's second
    /// argument.
    /// </summary>
    private void Execute(string sql)
    {
        ExecuteSql(sql, null);
    }
}
