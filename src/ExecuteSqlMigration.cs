using Dapper;

[SchemaVersion(201704041510L, null)]
public sealed class ExecuteSqlMigration : MigrationBase
{
	protected override void MigrateUp()
	{
		// Runs inside the migration's transaction so it commits or rolls back with the schema
		// version.
		this.GetConnection().Execute("INSERT INTO SecurityParentChild (ParentId, ChildId) VALUES(@ParentId, @ChildId)", new { ParentId = 1, ChildId = 1 }, this.GetTransaction(), null, null);
	}

	/// <summary>
	/// Empty, so rolling back this version leaves inserted rows.
	/// </summary>
	protected override void MigrateDown()
	{
	}
}
