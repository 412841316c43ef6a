[SchemaVersion(201708231805L, null)]
public sealed class SettingsSeedMigration : MigrationBase
{
	protected override void MigrateUp()
	{
		// Each statement joins three looked-up resource strings; all six share the first part.
		this.ExecuteSql(TextResources.Compose(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467516123), ResourceStrings.Lookup(-467516073)), null);
		this.ExecuteSql(TextResources.Compose(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467519947), ResourceStrings.Lookup(-467516073)), null);
		this.ExecuteSql(TextResources.Compose(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467519524), ResourceStrings.Lookup(-467516073)), null);
		this.ExecuteSql(TextResources.Compose(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467519516), ResourceStrings.Lookup(-467516073)), null);
		// The last two statements end with a different third part from the first four.
		this.ExecuteSql(TextResources.Compose(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467519672), ResourceStrings.Lookup(-467510169)), null);
		this.ExecuteSql(TextResources.Compose(ResourceStrings.Lookup(-467519260), ResourceStrings.Lookup(-467519657), ResourceStrings.Lookup(-467510169)), null);
	}

	/// <summary>
	/// Empty, so rolling back this version leaves the applied statements in place.
	/// </summary>
	protected override void MigrateDown()
	{
	}
}
