/// <summary>
/// Creates two tables, each with its own sequence, an index on its key column, then an added column
/// that is indexed afterwards; each index must follow the column it covers.
/// </summary>
[SchemaVersion(201703091720L, null)]
public sealed class DefaultDataSeeder : MigrationBase
{
    protected override void MigrateUp()
    {
        #region First Table

        ExecuteSql(TextResources.CreateSequenceSql(ResourceStrings.Lookup(-467509745)), null);

        ExecuteSql(TextResources.CreateTableSql(ResourceStrings.Lookup(-467509726), ResourceStrings.Lookup(-467509705), ResourceStrings.Lookup(-467509286)), null);

        ExecuteSql(TextResources.CreateIndexSql(ResourceStrings.Lookup(-467509280), ResourceStrings.Lookup(-467509726), new[] { ResourceStrings.Lookup(-467509286) }), null);

        ExecuteSql(TextResources.AddColumnSql(ResourceStrings.Lookup(-467509726), ResourceStrings.Lookup(-467425756), ResourceStrings.Lookup(-467509350)), null);

        ExecuteSql(TextResources.CreateIndexSql(ResourceStrings.Lookup(-467509334), ResourceStrings.Lookup(-467509726), new[] { ResourceStrings.Lookup(-467425756) }), null);

        #endregion

        #region Second Table

        ExecuteSql(TextResources.CreateSequenceSql(ResourceStrings.Lookup(-467509425)), null);

        ExecuteSql(TextResources.CreateTableSql(ResourceStrings.Lookup(-467509407), ResourceStrings.Lookup(-467509501), ResourceStrings.Lookup(-467509457)), null);

        ExecuteSql(TextResources.CreateIndexSql(ResourceStrings.Lookup(-467510078), ResourceStrings.Lookup(-467509407), new[] { ResourceStrings.Lookup(-467509457) }), null);

        ExecuteSql(TextResources.AddColumnSql(ResourceStrings.Lookup(-467509407), ResourceStrings.Lookup(-467510044), ResourceStrings.Lookup(-467509350)), null);

        ExecuteSql(TextResources.CreateIndexSql(ResourceStrings.Lookup(-467510138), ResourceStrings.Lookup(-467509407), new[] { ResourceStrings.Lookup(-467510044) }), null);

        #endregion
    }

    /// <summary>
    /// Left empty, so this migration is not reversed.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
