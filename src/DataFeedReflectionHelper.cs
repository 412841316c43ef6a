/*
 * Reads static metadata from data feed plugin types by reflection and invokes their static
 * settings factory. Each reader looks up a public static property by a fixed name and casts its
 * value. Every reader except TryReadStaticText assumes the property exists: GetProperty then
 * returns null and the call throws NullReferenceException. A value of the wrong type throws
 * InvalidCastException.
 */
using System;
using System.Reflection;
using PortfolioManager.DataFeed.Core.Plugin;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DatabaseModel;

public sealed class DataFeedReflectionHelper
{
    /// <summary>
    /// FlattenHierarchy lets public static members declared on a base class of the plugin type be
    /// found as well.
    /// </summary>
    private static readonly BindingFlags StaticMemberFlags = BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;

    public static IDataFeedSettings InvokeSettingsFactory(Type type)
    {
        // Calls a public static parameterless method by name, with no target and no arguments, and
        // casts the result. A missing method throws MissingMethodException.
        return (IDataFeedSettings)type.InvokeMember(ResourceStrings.Lookup(-467404787), StaticMemberFlags | BindingFlags.InvokeMethod, null, null, null);
    }

    public static string ReadStaticText(Type type)
    {
        return (string)type.GetProperty(ResourceStrings.Lookup(-467404711), StaticMemberFlags).GetValue(null, null);
    }

    public static string ReadStaticLabel(Type type)
    {
        return (string)type.GetProperty(ResourceStrings.Lookup(-467430428), StaticMemberFlags).GetValue(null, null);
    }

    public static string ReadStaticSummary(Type type)
    {
        return (string)type.GetProperty(ResourceStrings.Lookup(-467404714), StaticMemberFlags).GetValue(null, null);
    }

    public static string ReadStaticNote(Type type)
    {
        return (string)type.GetProperty(ResourceStrings.Lookup(-467404704), StaticMemberFlags).GetValue(null, null);
    }

    public static bool ReadStaticFlag(Type type)
    {
        // Unboxing a null property value throws here, whereas the string readers simply return
        // null.
        return (bool)type.GetProperty(ResourceStrings.Lookup(-467404675), StaticMemberFlags).GetValue(null, null);
    }

    public static string TryReadStaticText(Type type)
    {
        // A type without this property yields null, so callers must handle a null result.
        var property = type.GetProperty(ResourceStrings.Lookup(-467404781), StaticMemberFlags);
        if (property != null)
        {
            return (string)property.GetValue(null, null);
        }

        return null;
    }

    public static ExactDataFeedType ReadExactFeedType(Type type)
    {
        return (ExactDataFeedType)type.GetProperty(ResourceStrings.Lookup(-467404742), StaticMemberFlags).GetValue(null, null);
    }

    public static DataFeedDataType ReadDataFeedDataType(Type type)
    {
        return (DataFeedDataType)type.GetProperty(ResourceStrings.Lookup(-467404350), StaticMemberFlags).GetValue(null, null);
    }

    public static UpdateMode ReadStaticSettings(Type type)
    {
        return (UpdateMode)type.GetProperty(ResourceStrings.Lookup(-467404331), StaticMemberFlags).GetValue(null, null);
    }
}
