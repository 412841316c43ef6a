/// <summary>
/// Schema migration that runs five SQL statements built by text templates from resource-table
/// names. The four calls after the first all take the same name.
/// </summary>
[SchemaVersion(201805111622L, null)]
public sealed class HeaderReport : MigrationBase
{
	protected override void MigrateUp()
	{
		ExecuteSql(TextResources.eur(ResourceStrings.Lookup(-467484823)), null);
		// This call's second name is reused by the next three calls, and the last call passes it
		// twice.
		ExecuteSql(TextResources.euu(ResourceStrings.Lookup(-467518776), ResourceStrings.Lookup(-467417021), ResourceStrings.Lookup(-467510169)), null);
		// As in DetailReport, an eux call over a pair of names is followed by an euw call with one
		// name from that pair.
		ExecuteSql(TextResources.eux(ResourceStrings.Lookup(-467487597), ResourceStrings.Lookup(-467518776), new string[] { ResourceStrings.Lookup(-467430428), ResourceStrings.Lookup(-467417021) }), null);
		ExecuteSql(TextResources.euw(ResourceStrings.Lookup(-467487563), ResourceStrings.Lookup(-467518776), new string[] { ResourceStrings.Lookup(-467417021) }), null);
		ExecuteSql(TextResources.euv(ResourceStrings.Lookup(-467518776), ResourceStrings.Lookup(-467417021), ResourceStrings.Lookup(-467487633), ResourceStrings.Lookup(-467417021), ResourceStrings.Lookup(-467508864)), null);
	}

	protected override void MigrateDown()
	{
	}
}
