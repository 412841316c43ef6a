using System;

/// <summary>
/// Static class for describing a type by its namespace and assembly
/// </summary>
public static class TypeNames
{
    /// <summary>
    /// Returns the namespace of the type followed by the full name of its assembly
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetQualifiedTypeInfo(this System.Type type) => $"{type.Namespace}, {type.Assembly.FullName}";
}
