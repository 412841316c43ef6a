/*
 * Converts decimal values to byte arrays for storage and back through DecimalBytes; a null stored
 * value reads back as zero, while a null going in stays null.
 */
using DevExpress.Xpo.Metadata;
using System;

public sealed class DecimalBytesConverter : ValueConverter
{
    #region Overrides of ValueConverter

    public override object ConvertToStorageType(object value)
    {
        if (value == null) return null;

        return DecimalBytes.ToBytes((decimal) value);
    }

    public override object ConvertFromStorageType(object value)
    {
        if (value == null) return decimal.Zero;

        return DecimalBytes.FromBytes((byte[]) value);
    }

    public override Type StorageType => typeof(byte[]);

    #endregion
}
