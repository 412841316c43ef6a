/// <summary>
/// Schema migration that creates the settings tables and their keys
/// </summary>
[SchemaVersion(201805111623L, null)]
public sealed class SettingsRegistrar : MigrationBase
{
    /// <summary>
    /// Runs five statement pairs in a fixed order. In each pair, the first statement is formatted
    /// from one looked-up name. The second reuses that same name with another name and a column
    /// list, so it depends on the statement just before it. Every column list ends with the same
    /// looked-up name. Passing null as the second argument runs each statement without extra
    /// arguments. Moving a columns statement ahead of its partner breaks the pairing.
    /// </summary>
    protected override void MigrateUp()
    {
        ExecuteSql(TextResources.FormatCommand(ResourceStrings.Lookup(-467488690)), null);
        ExecuteSql(TextResources.FormatColumnsCommand(ResourceStrings.Lookup(-467488690), ResourceStrings.Lookup(-467433307), new string[] { ResourceStrings.Lookup(-467430428), ResourceStrings.Lookup(-467517525) }), null);
        ExecuteSql(TextResources.FormatCommand(ResourceStrings.Lookup(-467488708)), null);
        ExecuteSql(TextResources.FormatColumnsCommand(ResourceStrings.Lookup(-467488708), ResourceStrings.Lookup(-467487854), new string[] { ResourceStrings.Lookup(-467430428), ResourceStrings.Lookup(-467517525) }), null);
        ExecuteSql(TextResources.FormatCommand(ResourceStrings.Lookup(-467488350)), null);
        ExecuteSql(TextResources.FormatColumnsCommand(ResourceStrings.Lookup(-467488350), ResourceStrings.Lookup(-467415163), new string[] { ResourceStrings.Lookup(-467431587), ResourceStrings.Lookup(-467433307), ResourceStrings.Lookup(-467517525) }), null);
        ExecuteSql(TextResources.FormatCommand(ResourceStrings.Lookup(-467488496)), null);
        ExecuteSql(TextResources.FormatColumnsCommand(ResourceStrings.Lookup(-467488496), ResourceStrings.Lookup(-467517584), new string[] { ResourceStrings.Lookup(-467517515), ResourceStrings.Lookup(-467417021), ResourceStrings.Lookup(-467517606), ResourceStrings.Lookup(-467517525) }), null);
        ExecuteSql(TextResources.FormatCommand(ResourceStrings.Lookup(-467487098)), null);
        ExecuteSql(TextResources.FormatColumnsCommand(ResourceStrings.Lookup(-467487098), ResourceStrings.Lookup(-467486669), new string[] { ResourceStrings.Lookup(-467430428), ResourceStrings.Lookup(-467517584), ResourceStrings.Lookup(-467517525) }), null);
    }

    /// <summary>
    /// Left empty, so rolling back this version runs no statements and leaves in place whatever the
    /// up step made.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
