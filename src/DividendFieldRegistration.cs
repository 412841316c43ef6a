/// <summary>
/// Schema migration whose upgrade runs a fixed list of SQL statements resolved from resource text,
/// then eleven more built by formatting resource templates with a name and argument strings.
/// Downgrade runs nothing.
/// </summary>
[SchemaVersion(201712081406L, null)]
public sealed class DividendFieldRegistration : MigrationBase
{
    /// <summary>
    /// Resource IDs that MigrateUp resolves to SQL text and executes in array order.
    /// </summary>
    private static readonly int[] StatementIds =
    {
        -467486184, -467486158, -467485733, -467485697, -467485795, -467485769,
        -467485847, -467510912, -467485949, -467485915, -467486497, -467486479
    };

    protected override void MigrateUp()
    {
        foreach (int statementId in StatementIds)
        {
            ExecuteSql(TextResources.GetText(ResourceStrings.Lookup(statementId)), null);
        }

        // Each call passes a template ID, a name ID and argument IDs; the last call passes one
        // more argument than the others.
        ExecuteFormatted(-467486549, -467527314, -467430428, -467417021, -467508455);
        ExecuteFormatted(-467486643, -467527677, -467430428, -467417021, -467508455);
        ExecuteFormatted(-467486617, -467418096, -467430428, -467520925, -467508455);
        ExecuteFormatted(-467486695, -467486669, -467430428, -467517584, -467508455);
        ExecuteFormatted(-467486266, -467486216, -467430428, -467418995, -467508455);
        ExecuteFormatted(-467486334, -467532670, -467430428, -467418995, -467508455);
        ExecuteFormatted(-467486300, -467417993, -467430428, -467418886, -467508455);
        ExecuteFormatted(-467486370, -467415364, -467430428, -467417021, -467508455);
        ExecuteFormatted(-467486352, -467416695, -467430428, -467417021, -467508455);
        ExecuteFormatted(-467486422, -467433307, -467430428, -467519728, -467508455);
        ExecuteFormatted(-467484980, -467415163, -467431587, -467433307, -467519728, -467508455);
    }

    /// <summary>
    /// Resolves every ID to its resource string, keeping the order of the params array, then
    /// formats the template with the name and arguments and executes the resulting SQL.
    /// </summary>
    private void ExecuteFormatted(int templateId, int nameId, params int[] argumentIds)
    {
        string template = ResourceStrings.Lookup(templateId);
        string name = ResourceStrings.Lookup(nameId);
        string[] arguments = new string[argumentIds.Length];
        for (int i = 0; i < argumentIds.Length; i++)
        {
            arguments[i] = ResourceStrings.Lookup(argumentIds[i]);
        }
        ExecuteSql(TextResources.Format(template, name, arguments), null);
    }

    /// <summary>
    /// Left empty, so rolling back this schema version executes no SQL.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
