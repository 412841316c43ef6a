using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo;
using FirebirdSql.Data.FirebirdClient;
using PortfolioManager.AvalonEdit.Highlighting;
using PortfolioManager.Formula.Core;

/// <summary>
/// Holds the startup steps for the database, modules, XPO data layer and formula editor
/// highlighting.
/// </summary>
public static class StartupBootstrap
{
    public static void InitializeDatabase()
    {
        // The assembly holding Program is passed to the migration runner.
        Assembly assembly = typeof(Program).Assembly;
        using (FbConnection connection = new FbConnection(FirebirdConnectionConfig.GetConnectionString()))
        {
            QueryTextBuilder queryBuilder = new QueryTextBuilder(connection);
            ActivityLogger logger = new ActivityLogger();
            MigrationRunner runner = new MigrationRunner(assembly, queryBuilder, logger);
            // The version table is ensured before migrating, so the runner has a version record to
            // compare against.
            runner.EnsureVersionTable();
            // The connection is disposed when the using block ends, after migrations finish.
            runner.MigrateToLatest();
        }
    }

    public static void InitializeModules()
    {
        ModuleRegistry.Initialize();
    }

    public static void InitializeDataLayer()
    {
        DatabaseSetup.CreateSchema();
    }

    public static void ConfigureDataLayer()
    {
        // This sets XPO's default data layer, which sessions created without an explicit layer
        // use.
        XpoDefault.DataLayer = DatabaseSetup.CreateThreadSafeDataLayer();
    }

    public static void RegisterFormulaHighlighting()
    {
        Dictionary<string, FunctionInfo> functionInfos = FunctionRegistry.FunctionInfos;
        // Only the function names are passed, so the highlighter knows every registered function
        // by name.
        ResourceHelper.RegisterJintHighlighter(functionInfos.Select(pair => pair.Value.Name).ToArray());
    }
}
