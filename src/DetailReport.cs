/// <summary>
/// Schema migration that runs six groups of SQL statements, each built by a text template from
/// names in the resource table. Every group works on one shared name, passed second to each call in
/// the group. Each group starts with an eux statement over a pair of names. Two euw statements
/// follow, each taking one name from that pair. ExecuteSql runs the statements one after another in
/// the order written.
/// </summary>
[SchemaVersion(201810311500L, null)]
public sealed class DetailReport : MigrationBase
{
	protected override void MigrateUp()
	{
		// First group: eux takes the pair as an array, then the two euw calls take the pair's
		// first and second entries in that order.
		ExecuteSql(TextResources.eux(ResourceStrings.Lookup(-467498970), ResourceStrings.Lookup(-467498536), new string[] { ResourceStrings.Lookup(-467416850), ResourceStrings.Lookup(-467418378) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467498510), ResourceStrings.Lookup(-467498536), new string[] { ResourceStrings.Lookup(-467416850) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467498604), ResourceStrings.Lookup(-467498536), new string[] { ResourceStrings.Lookup(-467418378) }), null);
		// The second group repeats the same pattern and the same first-then-second order for
		// another shared name.
		ExecuteSql(TextResources.eux(ResourceStrings.Lookup(-467498674), ResourceStrings.Lookup(-467498656), new string[] { ResourceStrings.Lookup(-467523341), ResourceStrings.Lookup(-467416771) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467498726), ResourceStrings.Lookup(-467498656), new string[] { ResourceStrings.Lookup(-467523341) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467498692), ResourceStrings.Lookup(-467498656), new string[] { ResourceStrings.Lookup(-467416771) }), null);
		// This pair starts with the name that ended the first group's pair, so both shared names
		// get statements over it.
		ExecuteSql(TextResources.eux(ResourceStrings.Lookup(-467497258), ResourceStrings.Lookup(-467497336), new string[] { ResourceStrings.Lookup(-467418378), ResourceStrings.Lookup(-467418466) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467497310), ResourceStrings.Lookup(-467497336), new string[] { ResourceStrings.Lookup(-467418378) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467497404), ResourceStrings.Lookup(-467497336), new string[] { ResourceStrings.Lookup(-467418466) }), null);
		// The next three groups all use the same first name in their pairs, each with a different
		// partner. In these groups the single-name euw calls take the pair's second entry before
		// its first.
		ExecuteSql(TextResources.eux(ResourceStrings.Lookup(-467497346), ResourceStrings.Lookup(-467497456), new string[] { ResourceStrings.Lookup(-467425675), ResourceStrings.Lookup(-467518471) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467497014), ResourceStrings.Lookup(-467497456), new string[] { ResourceStrings.Lookup(-467518471) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467496980), ResourceStrings.Lookup(-467497456), new string[] { ResourceStrings.Lookup(-467425675) }), null);
		ExecuteSql(TextResources.eux(ResourceStrings.Lookup(-467497082), ResourceStrings.Lookup(-467497032), new string[] { ResourceStrings.Lookup(-467425675), ResourceStrings.Lookup(-467520255) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467497134), ResourceStrings.Lookup(-467497032), new string[] { ResourceStrings.Lookup(-467520255) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467497100), ResourceStrings.Lookup(-467497032), new string[] { ResourceStrings.Lookup(-467425675) }), null);
		ExecuteSql(TextResources.eux(ResourceStrings.Lookup(-467497170), ResourceStrings.Lookup(-467497792), new string[] { ResourceStrings.Lookup(-467425675), ResourceStrings.Lookup(-467497734) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467497828), ResourceStrings.Lookup(-467497792), new string[] { ResourceStrings.Lookup(-467497734) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467497802), ResourceStrings.Lookup(-467497792), new string[] { ResourceStrings.Lookup(-467425675) }), null);
	}

	protected override void MigrateDown()
	{
	}
}
