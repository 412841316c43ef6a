/// <summary>
/// A schema migration that runs five SQL statements built from resource strings: one built
/// statement, then four column statements that share the same first resource key. Each statement is
/// executed with a null second argument.
/// </summary>
[SchemaVersion(201904051944L, null)]
public sealed class StateInitializer : MigrationBase
{
  protected override void MigrateUp()
  {
    ExecuteSql(TextResources.BuildStatement(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467516123), ResourceStrings.Lookup(-467519986)), null);
    ExecuteSql(TextResources.BuildColumnStatement(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467519823), ResourceStrings.Lookup(-467499103)), null);
    ExecuteSql(TextResources.BuildColumnStatement(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467499189), ResourceStrings.Lookup(-467499103)), null);
    ExecuteSql(TextResources.BuildColumnStatement(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467499155), ResourceStrings.Lookup(-467499103)), null);
    ExecuteSql(TextResources.BuildColumnStatement(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467519953), ResourceStrings.Lookup(-467499103)), null);
  }

  /// <summary>
  /// This method is empty, so rolling back this migration leaves the schema unchanged.
  /// </summary>
  protected override void MigrateDown()
  {
  }
}
