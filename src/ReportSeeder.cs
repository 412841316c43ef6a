/// <summary>
/// Schema migration, tagged with its version by the attribute, that runs ten SQL statements in a
/// fixed order. Each statement is built by concatenating resource strings. The statements form two
/// groups of five with the same pattern: three two-part statements, one single-part statement, and
/// one five-part statement. The two groups share several fragments, including the first fragment of
/// the first two statements in each group.
/// </summary>
[SchemaVersion(201704191702L, null)]
public sealed class ReportSeeder : MigrationBase
{
    protected override void MigrateUp()
    {
        ExecuteSql(TextResources.Concat(ResourceStrings.GetMessage(-467416001), ResourceStrings.GetMessage(-467515270)), null);
        ExecuteSql(TextResources.Concat(ResourceStrings.GetMessage(-467514732), ResourceStrings.GetMessage(-467515361)), null);
        ExecuteSql(TextResources.Concat(ResourceStrings.GetMessage(-467515343), ResourceStrings.GetMessage(-467514902)), null);
        // This statement is a single resource string with no concatenation.
        ExecuteSql(ResourceStrings.GetMessage(-467514996), null);
        ExecuteSql(TextResources.Concat(ResourceStrings.GetMessage(-467509726), ResourceStrings.GetMessage(-467508864), ResourceStrings.GetMessage(-467514295), ResourceStrings.GetMessage(-467426671), ResourceStrings.GetMessage(-467508864)), null);
        ExecuteSql(TextResources.Concat(ResourceStrings.GetMessage(-467416001), ResourceStrings.GetMessage(-467514283)), null);
        ExecuteSql(TextResources.Concat(ResourceStrings.GetMessage(-467514732), ResourceStrings.GetMessage(-467514353)), null);
        ExecuteSql(TextResources.Concat(ResourceStrings.GetMessage(-467514335), ResourceStrings.GetMessage(-467513893)), null);
        ExecuteSql(ResourceStrings.GetMessage(-467513859), null);
        // This has the same five-part shape as the fifth statement of the first group, with the
        // same second, fourth and fifth fragments.
        ExecuteSql(TextResources.Concat(ResourceStrings.GetMessage(-467509407), ResourceStrings.GetMessage(-467508864), ResourceStrings.GetMessage(-467517361), ResourceStrings.GetMessage(-467426671), ResourceStrings.GetMessage(-467508864)), null);
    }

    protected override void MigrateDown()
    {
    }
}
