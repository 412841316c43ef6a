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

    /// <summary>
    /// Returns the XAML namespace that maps the type's CLR namespace in its assembly, for a parser
    /// context that loads XAML naming the type.
    /// </summary>
    public static string GetXmlNamespace(System.Type type) => $"clr-namespace:{type.Namespace};assembly={type.Assembly.GetName().Name}";
}
