/*
 * Builds one shared TypeMatchRules set in the static constructor and returns that same instance
 * from Registry. The set holds three name rules mapped to string, one signature rule for an
 * object-settings type with no parameter types, and the CSV source plugin interface as an
 * assignable type.
 */
using System;

public static class TypeRegistry
{
    private static readonly TypeMatchRules registry;

    static TypeRegistry()
    {
        // Created before the rules below, because each of them goes through Registry().
        registry = new TypeMatchRules(true);
        Registry().AddNameRule(false, ResourceStrings.Lookup(-467404711), typeof(string));
        Registry().AddNameRule(false, ResourceStrings.Lookup(-467430428), typeof(string));
        Registry().AddNameRule(false, ResourceStrings.Lookup(-467404714), typeof(string));
        Registry().AddSignatureRule(true, ResourceStrings.Lookup(-467404787), typeof(PortfolioManager.ObjectSetting.IObjectSettings), Array.Empty<Type>());
        Registry().AddAssignableType(typeof(PortfolioManager.ImportTransaction.Core.Plugin.ICsvSourcePlugin));
    }

    public static TypeMatchRules Registry()
    {
        return registry;
    }
}
