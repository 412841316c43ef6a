// ReSharper disable once CheckNamespace
public sealed class DecimalBytes
{
    /// <summary>
    /// Inverse of ToBytes. It reads four little-endian 32-bit words from bytes 0–15 into the int[4]
    /// layout that decimal's constructor expects: low, mid, high, flags. It needs at least 16
    /// bytes, and the constructor rejects a flags word with an invalid scale or stray bits.
    /// </summary>
    public static decimal FromBytes(byte[] bytes)
    {
        int i1;
        int i2;
        int i3;
        int[] array = new int[4];
        array[0] = (int)(bytes[0] |
                         (uint)bytes[1] << 8 |
                         (uint)bytes[2] << 16 |
                         (uint)bytes[3] << 24);
        i1 = bytes[4] |
             bytes[5] << 8 |
             bytes[6] << 16 |
             bytes[7] << 24;
        i2 = bytes[8] |
             bytes[9] << 8 |
             bytes[10] << 16 |
             bytes[11] << 24;
        i3 = bytes[12] |
             bytes[13] << 8 |
             bytes[14] << 16 |
             bytes[15] << 24;
        array[1] = i1;
        array[2] = i2;
        array[3] = i3;
        var buffer1 = new decimal(array);
        return buffer1;
    }

    /// <summary>
    /// Writes the words in decimal.GetBits order, each little-endian. For 1.5m the bits are {15, 0,
    /// 0, 0x00010000}, giving byte 0 = 15 and byte 14 = 1 (the scale); a negative value sets the
    /// top bit of byte 15.
    /// </summary>
    public static byte[] ToBytes(decimal d)
    {
        byte[] buffer = new byte[16];
        var bits = decimal.GetBits(d);
        var i1 = bits[0];
        var i2 = bits[1];
        var i3 = bits[2];
        var i4 = bits[3];
        buffer[0] = (byte)i1;
        buffer[1] = (byte)(i1 >> 8);
        buffer[2] = (byte)(i1 >> 16);
        buffer[3] = (byte)(i1 >> 24);
        buffer[4] = (byte)i2;
        buffer[5] = (byte)(i2 >> 8);
        buffer[6] = (byte)(i2 >> 16);
        buffer[7] = (byte)(i2 >> 24);
        buffer[8] = (byte)i3;
        buffer[9] = (byte)(i3 >> 8);
        buffer[10] = (byte)(i3 >> 16);
        buffer[11] = (byte)(i3 >> 24);
        buffer[12] = (byte)i4;
        buffer[13] = (byte)(i4 >> 8);
        buffer[14] = (byte)(i4 >> 16);
        buffer[15] = (byte)(i4 >> 24);
        return buffer;
    }
}
