/*
 * Builds the shared XPO setup for the persistent model. A static constructor composes one
 * connection string and one metadata dictionary, and every data layer or schema run created here
 * reuses both. The dictionary is collected from the assembly holding ModelObjectBase. Each
 * persistent class without an explicit PersistentAttribute receives one that names its table.
 * CreateSchema opens a layer that may create the database and schema; the other two factories open
 * layers that never alter it.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

// ReSharper disable once SuggestBaseTypeForParameter
// ReSharper disable once CheckNamespace
public sealed class DatabaseSetup
{
    /// <summary>
    /// Composed once from a formatted resource template, two resource values and the Firebird
    /// connection string; every provider below uses it.
    /// </summary>
    private static readonly string connectionString;

    private static readonly ReflectionDictionary dictionary;

    static DatabaseSetup()
    {
        connectionString =
        string.Format(ResourceStrings.Lookup(-467642484),
                      ResourceStrings.Lookup(-467662207),
                      ResourceStrings.Lookup(-467659329),
                      FirebirdConnectionConfig.GetConnectionString());
        // None mode names each generated table after the short class name of its class.
        dictionary = CreateDictionary(TableNameMode.None);
    }

    private static ReflectionDictionary CreateDictionary(TableNameMode modifier)
    {
        var dict = new ReflectionDictionary();
        var modelObjectBaseType = typeof(PortfolioManager.DatabaseModel.ModelObjectBase);
        var assembly = modelObjectBaseType.Assembly;
        dict.CollectClassInfos(assembly);
        foreach (XPClassInfo classType in dict.Classes)
        {
            // Classes that already carry PersistentAttribute keep their own mapping; only unmarked
            // persistent classes get a generated name.
            if (classType.IsPersistent &&
                !classType.HasAttribute(typeof(PersistentAttribute)))
            {
                string className;
                if (modifier == TableNameMode.None)
                {
                    className = classType.ClassType.Name;
                }
                else if (modifier == TableNameMode.Trim)
                {
                    className = GetTrimmedName(classType);
                }
                else if (modifier == TableNameMode.AppendNamespace)
                {
                    className = GetNamespacedName(classType,
                                                  modelObjectBaseType);
                }
                else
                {
                    // Reached only by values outside the three declared names, such as a cast
                    // integer.
                    throw new InvalidEnumException(modifier, ResourceStrings.Lookup(-467642478));
                }
                var persistentAttribute = new PersistentAttribute(className);
                classType.AddAttribute(persistentAttribute);
            }
        }
        return dict;
    }

    private static string GetTrimmedName(XPClassInfo classInfo)
    {
        return StringExtensions.RemoveSuffix(classInfo.ClassType.Name,
                                             ResourceStrings.Lookup(-467444762),
                                             StringComparison.CurrentCulture);
    }

    private static string GetNamespacedName(XPClassInfo classInfo, Type parentType)
    {
        // Assumes the class sits in the base type's namespace or below it. With namespace
        // PortfolioManager.DatabaseModel (30 characters), class
        // PortfolioManager.DatabaseModel.Reports.Chart gives Substring(31) = Reports.Chart, then
        // Reports_Chart.
        return classInfo.FullName.Substring(parentType.Namespace.Length + 1).Replace('.', '_');
    }

    public static string GetTableName<T>() where T : ModelObjectBase
    {
        // Reads the shared dictionary, so the result reflects the PersistentAttribute names added
        // in CreateDictionary.
        return dictionary.GetClassInfo(typeof(T)).TableName;
    }

    public static void RegisterUserFunction(TypeSafeObjectID<UserObject> userId)
    {
        // Registration goes through CriteriaOperator's static registry, so it applies process-wide
        // rather than to one session or data layer.
        CriteriaOperator.RegisterCustomFunction(new CurrentUserOperator(userId));
    }

    public static void CreateSchema()
    {
        using (var dataLayer = CreateSimpleDataLayer(AutoCreateOption.DatabaseAndSchema))
        using (var unitOfWork = new UnitOfWork(dataLayer))
        {
            // The schema is updated first so the tables exist when CreateObjectTypeRecords writes
            // its records; both objects are disposed when the block ends.
            unitOfWork.UpdateSchema();
            unitOfWork.CreateObjectTypeRecords();
        }
    }

    public static IDataLayer CreateDataLayer()
    {
        return CreateSimpleDataLayer(AutoCreateOption.None);
    }

    private static IDataLayer CreateSimpleDataLayer(AutoCreateOption autoCreation)
    {
        var connectionProvider = XpoDefault.GetConnectionProvider(connectionString,
                                                                  autoCreation);
        return new SimpleDataLayer(dictionary,
                                   connectionProvider);
    }

    public static IDataLayer CreateThreadSafeDataLayer()
    {
        // Same provider setup as CreateDataLayer, but wrapped in ThreadSafeDataLayer for use from
        // several threads over the same shared dictionary.
        var connectionProvider = XpoDefault
                                .GetConnectionProvider(connectionString,
                                                       AutoCreateOption
                                                      .None);
        return new ThreadSafeDataLayer(dictionary,
                                       connectionProvider);
    }

    private enum TableNameMode
    {
        None,
        Trim,
        AppendNamespace
    }
}
