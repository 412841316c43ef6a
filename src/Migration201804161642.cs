/// <summary>Schema migration.</summary>
[SchemaVersion(201804161642L, null)]
public sealed class Migration201804161642 : MigrationBase
{
 /// <inheritdoc/>
 protected override void MigrateUp()
 {
  // Formats one looked-up SQL template with two looked-up resource strings as its arguments.
  var sql = TextResources.Format(ResourceStrings.Lookup(-467509726), ResourceStrings.Lookup(-467485368), ResourceStrings.Lookup(-467485347));
  // The down step is empty, so this change is never undone.
  ExecuteSql(sql, null);
 }

 /// <inheritdoc/>
 protected override void MigrateDown()
 {
 }
}
