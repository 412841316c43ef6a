using System;
using DevExpress.Xpo.Metadata;

/// <summary>
/// Stores a ticker symbol in upper case, the form the ticker queries compare against
/// (symbol.ToUpperInvariant()); reads it back as stored.
/// </summary>
public sealed class StringValueConverter : ValueConverter
{
    public override Type StorageType => typeof(string);

    public override object ConvertToStorageType(object value)
    {
        return ((string)value)?.ToUpperInvariant();
    }

    public override object ConvertFromStorageType(object value)
    {
        return value;
    }
}
