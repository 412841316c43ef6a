/*
 * Upgrades the database schema by running a fixed sequence of SQL statements in order, then copies
 * scraping profile rows into a transfer table through Dapper. The migration's connection and
 * transaction are used throughout, and the downgrade step is empty.
 */
using Dapper;

using PortfolioManager.Database.FirebirdSql;

[SchemaVersion(201804121309, null)]
public sealed class ReferenceDataSeeder : MigrationBase
{
    protected override void MigrateUp()
    {
        base.ExecuteSql(ResourceStrings.Lookup(-467484914), default(int?));
        base.ExecuteSql(TextResources.GetDropConstraintSql("DropCheckConstraintFromUsageScrapingProfiles", "FK_UnitedUsageScrapingProfiles_SCRAPINGPROFILE"), default(int?));
        base.ExecuteSql(TextResources.GetDropTableSql("UsageScrapingProfilesTransfer"), default(int?));
        // The column has to be added before it can be copied into, indexed or given a foreign key
        // in the next three steps.
        base.ExecuteSql(TextResources.GetAddColumnSql(ResourceStrings.Lookup(-467485532), ResourceStrings.Lookup(-467485619)), default(int?));
        base.ExecuteSql(TextResources.GetCopyColumnSql(ResourceStrings.Lookup(-467485532), "UsageScrapingProfiles", "SCRAPINGPROFILENAME"), default(int?));
        base.ExecuteSql(TextResources.GetCreateIndexSql(ResourceStrings.Lookup(-467485681), ResourceStrings.Lookup(-467485532), new[] { "SCRAPINGPROFILENAME" }), default(int?));
        base.ExecuteSql(TextResources.GetAddForeignKeySql(ResourceStrings.Lookup(-467485532), "SCRAPINGPROFILENAME", ResourceStrings.Lookup(-467485663), "SCRAPINGPROFILENAME", ResourceStrings.Lookup(-467508864)), default(int?));
        base.ExecuteSql(TextResources.GetTableCleanupSql("UsageScrapingProfiles"), default(int?));
        // UUID_TO_CHAR is a Firebird built-in that turns the binary ROWGUID into its text form for
        // the target column.
        SqlMapper.Execute(this.GetConnection(), " INSERT INTO UsageScrapingProfilesTransfer     (            ROWGUID,            USAGETYPENAME,            UNIQUEQUERY,            UNIQUEKEY,            SCRAPINGPROFILENAME            )            SELECT                UUID_TO_CHAR(ROWGUID),                USAGETYPENAME,                UNIQUEQUERY,                UNIQUEKEY,                SCRAPINGPROFILENAME            FROM UsageScrapingProfiles ", new
        {
            USAGETYPENAME = "ScrapingProfiles",
            SCRAPINGPROFILENAME = "Default"
        }, this.GetTransaction(), null, null);
    }

    /// <summary>
    /// There are no downgrade steps, so reverting this version leaves the schema as the upgrade
    /// left it.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
