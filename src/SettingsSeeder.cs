/*
 * A schema migration that runs sixteen SQL statements when migrating up and nothing when migrating
 * down. Each statement's text is built by one of three TextResources builders (euu, euv or euw)
 * from ResourceStrings entries. ExecuteSql runs it with a null second argument. The statements run
 * in the order written, and several share the same resource-string arguments, so a later statement
 * may depend on an earlier one.
 */
using System.Linq;

[SchemaVersion(201704191701L, null)]
public sealed class SettingsSeeder : MigrationBase
{
    protected override void MigrateUp()
    {
        // This group of three builds statements with euu, euw and euv, all sharing one resource
        // string as their first or second argument.
        ExecuteSql(TextResources.euu(ResourceStrings.Lookup(-467514732), ResourceStrings.Lookup(-467426671), ResourceStrings.Lookup(-467510169)), default(int?));
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467514701), ResourceStrings.Lookup(-467514732), new string[] {ResourceStrings.Lookup(-467426671)}), default(int?));
        ExecuteSql(TextResources.euv(ResourceStrings.Lookup(-467514732), ResourceStrings.Lookup(-467426671), ResourceStrings.Lookup(-467514795), ResourceStrings.Lookup(-467426671), ResourceStrings.Lookup(-467508864)), default(int?));
        // This group repeats the previous three-statement pattern with a different shared first
        // string.
        ExecuteSql(TextResources.euu(ResourceStrings.Lookup(-467416001), ResourceStrings.Lookup(-467426671), ResourceStrings.Lookup(-467510169)), default(int?));
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467514865), ResourceStrings.Lookup(-467416001), new string[] {ResourceStrings.Lookup(-467426671)}), default(int?));
        ExecuteSql(TextResources.euv(ResourceStrings.Lookup(-467416001), ResourceStrings.Lookup(-467426671), ResourceStrings.Lookup(-467514848), ResourceStrings.Lookup(-467426671), ResourceStrings.Lookup(-467508864)), default(int?));
        // The remaining statements all use euw, each with two strings plus a one-element string
        // array.
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467514406), ResourceStrings.Lookup(-467514372), new string[] {ResourceStrings.Lookup(-467508455)}), default(int?));
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467514477), ResourceStrings.Lookup(-467514372), new string[] {ResourceStrings.Lookup(-467426671)}), default(int?));
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467514443), ResourceStrings.Lookup(-467514372), new string[] {ResourceStrings.Lookup(-467415460)}), default(int?));
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467514513), ResourceStrings.Lookup(-467426671), new string[] {ResourceStrings.Lookup(-467517818)}), default(int?));
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467514624), ResourceStrings.Lookup(-467426671), new string[] {ResourceStrings.Lookup(-467508455)}), default(int?));
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467514591), ResourceStrings.Lookup(-467426671), new string[] {ResourceStrings.Lookup(-467517803)}), default(int?));
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467515173), ResourceStrings.Lookup(-467426671), new string[] {ResourceStrings.Lookup(-467415234)}), default(int?));
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467515143), ResourceStrings.Lookup(-467426671), new string[] {ResourceStrings.Lookup(-467515236)}), default(int?));
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467515219), ResourceStrings.Lookup(-467426671), new string[] {ResourceStrings.Lookup(-467519260)}), default(int?));
        ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467515321), ResourceStrings.Lookup(-467426671), new string[] {ResourceStrings.Lookup(-467417021)}), default(int?));
    }

    /// <summary>
    /// Migrating down is empty, so rolling back leaves every effect of MigrateUp in place.
    /// </summary>
    protected override void MigrateDown()
    {
    }
}
