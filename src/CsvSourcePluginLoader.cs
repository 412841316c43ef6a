/*
 * Builds the result list from one CsvSourcePluginInfo, bound to the given session, for each type
 * in the executing assembly that is assignable to ICsvSourcePlugin.
 */
using System.Collections.Generic;
using PortfolioManager.ImportTransaction.Core.Plugin;

public sealed class CsvSourcePluginLoader : ResultList<CsvSourcePluginInfo>
{
    public CsvSourcePluginLoader(UserDataHolder session)
        : base(GetTypes(session))
    {
    }

    private static IEnumerable<CsvSourcePluginInfo> GetTypes(UserDataHolder session)
    {
        foreach (var t in ReflectionExtensions.GetTypesAssignableTo(System.Reflection.Assembly.GetExecutingAssembly(), typeof(ICsvSourcePlugin)))
        {
            // Types that the registry does not allow are left out without any error.
            if (TypeRegistry.Registry().IsAllowed(t))
                yield return new CsvSourcePluginInfo(session, t);
        }
    }
}
