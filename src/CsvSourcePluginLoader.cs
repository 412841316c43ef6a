using System.Collections.Generic;
using PortfolioManager.ImportTransaction.Core.Plugin;

public sealed class CsvSourcePluginLoader : ResultList<CsvSourcePluginInfo>
{
    /// <summary>
    /// Finds plugin types in this assembly. Types without a public parameterless constructor are
    /// skipped, since they cannot be created without arguments.
    /// </summary>
    private static IEnumerable<CsvSourcePluginInfo> GetTypes(UserDataHolder session)
    {
        foreach (var t in System.Reflection.Assembly.GetExecutingAssembly().GetTypesAssignableTo(typeof(ICsvSourcePlugin)))
        {
            if (TypeRegistry.Registry().HasPublicDefaultConstructor(t))
                yield return new CsvSourcePluginInfo(session, t);
        }
    }
}
