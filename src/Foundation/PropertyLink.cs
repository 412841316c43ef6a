using System;

/// <summary>
/// One link of a property path that the property-changed linker watches: the property's name and
/// value type, the source it is loaded from, and the links and handlers hanging below it.
/// </summary>
public sealed class PropertyLink : ListCacheBase<object>
{
    public PropertyLink(Type valueType, string propertyName)
        : base(valueType, propertyName)
    {
    }
}
