/*
 * Tags a class with a numeric schema version and an optional description that defaults to null. It
 * may appear once per class and is not inherited by subclasses.
 */
using System;

// ReSharper disable once CheckNamespace
[AttributeUsage(AttributeTargets.Class,
                Inherited = false,
                AllowMultiple = false)]
internal sealed class SchemaVersionAttribute : Attribute
{
    private long version;

    private string description;

    public SchemaVersionAttribute(long version,
                                  string description = null)
    {
        Version = version;
        Description = description;
    }

    public long Version
    {
        get => version;
        set => version = value;
    }

    public string Description
    {
        get => description;
        set => description = value;
    }
}
