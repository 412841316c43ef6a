using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Reads what a function class of the formula language says about itself: its static Name,
/// Description and ParameterNames properties.
/// </summary>
public static class FunctionAttributes
{
    /// <summary>
    /// A class with no Name property is called by its class name.
    /// </summary>
    public static string GetName(Type function)
    {
        return ReadStatic(function, "Name") as string ?? function.Name;
    }

    public static string GetDescription(Type function)
    {
        return ReadStatic(function, "Description") as string ?? string.Empty;
    }

    public static IReadOnlyList<string> GetParameterNames(Type function)
    {
        return ReadStatic(function, "ParameterNames") as string[] ?? Array.Empty<string>();
    }

    private static object ReadStatic(Type type, string name)
    {
        var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Static);
        return property?.GetValue(null);
    }
}
