using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;

/// <summary>
/// Runs the migrations of an assembly against the database: every class with a SchemaVersion
/// attribute that runs on a DbConnection. MigrateToLatest runs up, in version order, each migration
/// the version table does not record yet, and records each one that succeeds. The first one that
/// fails is logged, stays unrecorded, and its exception ends the run, so that the start reports it.
/// </summary>
internal sealed class MigrationRunner
{
    private readonly Assembly assembly;
    private readonly QueryTextBuilder versionTable;
    private readonly IGraphEventHandler logger;
    private IList<ComponentVersion> migrations;

    public MigrationRunner(Assembly assembly, QueryTextBuilder versionTable, IGraphEventHandler logger)
    {
        if (assembly == null)
        {
            throw new ArgumentNullException(nameof(assembly));
        }

        if (versionTable == null)
        {
            throw new ArgumentNullException(nameof(versionTable));
        }

        if (logger == null)
        {
            throw new ArgumentNullException(nameof(logger));
        }

        this.assembly = assembly;
        this.versionTable = versionTable;
        this.logger = logger;
    }

    /// <summary>
    /// Creates the version table when the database does not have it yet.
    /// </summary>
    public void EnsureVersionTable()
    {
        versionTable.GetStartTicks();
    }

    /// <summary>
    /// All migrations of the assembly in version order. Two migrations with one version are an
    /// error, since only one of them could ever be recorded.
    /// </summary>
    public IList<ComponentVersion> GetMigrations()
    {
        if (migrations == null)
        {
            List<ComponentVersion> found = new List<ComponentVersion>();
            foreach (TypeInfo type in GetLoadableTypes())
            {
                SchemaVersionAttribute attribute = type.GetCustomAttribute<SchemaVersionAttribute>();
                if (attribute == null || type.IsAbstract || !typeof(IMigrationRunner<DbConnection>).IsAssignableFrom(type))
                {
                    continue;
                }

                found.Add(new ComponentVersion(attribute.Version, attribute.Description, type));
            }

            found.Sort((first, second) => first.Version.CompareTo(second.Version));
            for (int index = 1; index < found.Count; index++)
            {
                if (found[index].Version == found[index - 1].Version)
                {
                    throw new InvalidOperationException(string.Format("Migrations {0} and {1} have the same version {2}.",
                        found[index - 1].GetFullName(), found[index].GetFullName(), found[index].Version));
                }
            }

            migrations = found;
        }

        return migrations;
    }

    /// <summary>
    /// The assembly's types that load here. Types that need a library this process lacks (WPF
    /// outside Windows) do not load; migrations need none.
    /// </summary>
    private IEnumerable<TypeInfo> GetLoadableTypes()
    {
        try
        {
            return assembly.DefinedTypes;
        }
        catch (ReflectionTypeLoadException ex)
        {
            return ex.Types.Where(type => type != null).Select(type => type.GetTypeInfo());
        }
    }

    /// <summary>
    /// Runs every migration not yet recorded, oldest first, and returns how many ran.
    /// </summary>
    public int MigrateToLatest()
    {
        DbConnection connection = versionTable.Take();
        try
        {
            ISet<long> recorded = versionTable.GetRecordedVersions();
            List<ComponentVersion> pending = GetMigrations().Where(migration => !recorded.Contains(migration.Version)).ToList();
            if (pending.Count == 0)
            {
                return 0;
            }

            ComponentVersion current = GetMigrations().LastOrDefault(migration => recorded.Contains(migration.Version)) ?? ComponentVersion.GetEmpty();
            ComponentVersion start = current;
            ComponentVersion target = pending[pending.Count - 1];
            logger.OnNodeAdded(start, target);

            foreach (ComponentVersion migration in pending)
            {
                logger.OnLinkCreated(migration, MigrationDirection.Up);
                try
                {
                    RunMigration(migration, connection);
                    versionTable.Record(current.Version, migration.Version, migration.GetFullName());
                }
                catch (Exception ex)
                {
                    logger.OnLinkFailed(ex, migration, MigrationDirection.Up);
                    logger.OnNodeFailed(ex, start, current);
                    throw;
                }

                logger.OnLinkRemoved(migration, MigrationDirection.Up);
                current = migration;
            }

            logger.OnNodeRemoved(start, current);
            return pending.Count;
        }
        finally
        {
            versionTable.Reset();
        }
    }

    private void RunMigration(ComponentVersion migration, DbConnection connection)
    {
        IMigrationRunner<DbConnection> instance = (IMigrationRunner<DbConnection>)Activator.CreateInstance(migration.GetTypeInfo().AsType(), true);
        instance.RunMigration(new ClientContext<DbConnection>(connection, logger, MigrationDirection.Up));
    }
}
