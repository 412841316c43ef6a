/*
 * Describes one component by its numeric version, an optional description and its type. It builds
 * a display name once at construction and keeps a single shared empty instance that has no type.
 */
using System;
using System.Reflection;

public sealed class ComponentVersion {
    /// <summary>
    /// Shared sentinel from the private constructor; its GetTypeInfo() returns null, so callers
    /// must not read Name from it.
    /// </summary>
    private static readonly ComponentVersion empty = new ComponentVersion();

    private readonly long version;
    private readonly string description;
    private readonly TypeInfo typeInfo;
    private readonly string fullName;

    public ComponentVersion(long version, string description, TypeInfo typeInfo) {
        // The type is required because fullName below reads its Name.
        if (typeInfo == null) {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467648316));
        }
        this.version = version;
        this.description = description;
        this.typeInfo = typeInfo;
        // Description reads the field set above, so this must follow that assignment. A null or
        // whitespace description adds no suffix, so fullName is just the type name.
        string suffix = string.IsNullOrWhiteSpace(Description) ? string.Empty : ResourceStrings.Lookup(-467421221) + Description + ResourceStrings.Lookup(-467467984);
        fullName = GetTypeInfo().Name + suffix;
    }

    /// <summary>
    /// Used only to build the empty sentinel; it skips the null check of the public constructor.
    /// </summary>
    private ComponentVersion() {
        version = 0L;
        description = ResourceStrings.Lookup(-467648301);
        fullName = ResourceStrings.Lookup(-467648301);
        typeInfo = null;
    }

    internal static ComponentVersion GetEmpty() {
        return empty;
    }

    public long Version => version;

    public string Description => description;

    public TypeInfo GetTypeInfo() {
        return typeInfo;
    }

    public string GetFullName() {
        return fullName;
    }

    public override string ToString() {
        // The format string receives five values: a lookup string, the version, the description,
        // the full name and the type.
        return string.Format(
            ResourceStrings.Lookup(-467648282),
            ResourceStrings.Lookup(-467648348),
            Version,
            Description,
            GetFullName(),
            GetTypeInfo());
    }
}
