/// <summary>
/// A schema migration whose up step runs four SQL statements built from looked-up templates and
/// arguments, and whose down step runs none.
/// </summary>
[SchemaVersion(201707201334L, null)]
public sealed class AccountSeedData : MigrationBase
{
   protected override void MigrateUp()
   {
      // The statements pair up by template: the first two share one template, the last two share
      // another, and all four take the same third argument.
      ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467415163), ResourceStrings.Lookup(-467520296), ResourceStrings.Lookup(-467516073)), null);
      ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467415163), ResourceStrings.Lookup(-467520285), ResourceStrings.Lookup(-467516073)), null);
      ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467519604), ResourceStrings.Lookup(-467516073)), null);
      ExecuteSql(TextResources.Format(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467519573), ResourceStrings.Lookup(-467516073)), null);
   }

   protected override void MigrateDown()
   {
   }
}
