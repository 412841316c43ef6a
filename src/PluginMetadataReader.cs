using System;
using System.Reflection;
using PortfolioManager.ObjectSetting;

/// <summary>
/// Reads what a CSV source plug-in type tells about itself through its static members: the same
/// identifier, name and version properties and settings factory that TypeRegistry asks of it.
/// </summary>
public static class PluginMetadataReader
{
    private static readonly BindingFlags StaticMemberFlags = BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;

    public static string GetPluginId(Type pluginType)
    {
        return ReadStaticText(pluginType, ResourceStrings.Lookup(-467404711));
    }

    public static string GetPluginName(Type pluginType)
    {
        return ReadStaticText(pluginType, ResourceStrings.Lookup(-467430428));
    }

    public static string GetPluginVersion(Type pluginType)
    {
        return ReadStaticText(pluginType, ResourceStrings.Lookup(-467404714));
    }

    /// <summary>
    /// The settings the plug-in starts with, from its settings factory; none when the type has no
    /// such factory (TypeRegistry does not require it) or the factory gives none.
    /// </summary>
    public static Optional<IObjectSettings> GetDefaultConfiguration(Type pluginType)
    {
        MethodInfo factory = pluginType.GetMethod(ResourceStrings.Lookup(-467404787), StaticMemberFlags, null, Type.EmptyTypes, null);
        if (factory != null && factory.Invoke(null, null) is IObjectSettings settings)
        {
            return new Optional<IObjectSettings>(settings);
        }
        return OptionFactory.GetSharedInstance();
    }

    private static string ReadStaticText(Type pluginType, string propertyName)
    {
        return (string)pluginType.GetProperty(propertyName, StaticMemberFlags).GetValue(null, null);
    }
}
