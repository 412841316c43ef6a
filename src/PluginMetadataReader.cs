using System;
using System.Reflection;
using PortfolioManager.ObjectSetting;

/// <summary>
/// Reads the description a plugin type gives of itself through its public static members: the
/// ID, name and version texts and, if the type has one, the factory of its default settings
/// (the members TypeRegistry requires of a CSV source plugin).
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
    /// The settings factory is optional: a type without it, or whose factory returns null, has
    /// no settings.
    /// </summary>
    public static Optional<IObjectSettings> GetDefaultConfiguration(Type pluginType)
    {
        MethodInfo factory = pluginType.GetMethod(ResourceStrings.Lookup(-467404787), StaticMemberFlags, null, Type.EmptyTypes, null);
        if (factory == null || !typeof(IObjectSettings).IsAssignableFrom(factory.ReturnType))
        {
            return OptionFactory.GetSharedInstance();
        }

        IObjectSettings settings = (IObjectSettings)factory.Invoke(null, null);
        if (settings == null)
        {
            return OptionFactory.GetSharedInstance();
        }

        return OptionFactory.Some(settings);
    }

    /// <summary>
    /// The type must have the property: TypeRegistry lets no plugin type without it through.
    /// </summary>
    private static string ReadStaticText(Type pluginType, string propertyName)
    {
        return (string)pluginType.GetProperty(propertyName, StaticMemberFlags).GetValue(null, null);
    }
}
