using System;

/// <summary>
///  A static class for converting numbers to and from little-endian bytes
/// </summary>
public static class ByteReader
{
    /// <summary>
    /// Writes the given integer as little-endian bytes to the destination
    /// </summary>
    /// <param name="value"></param>
    /// <param name="destination"></param>
    /// <param name="offset"></param>
    public static void WriteInt32LittleEndian(int value, byte[] destination, int offset )
    {
        // Least significant byte first: 0x12345678 writes 78 56 34 12. The byte cast keeps the low
        // 8 bits, so sign fill from >> is dropped.
        destination[offset + 0] = (byte)((int)value);
        destination[offset+ 1] = (byte)((int)value >> 8);
        destination[offset + 2] = (byte)((int)value >> 16);
        destination[offset + 3] = (byte)((int)value >>24);
    }

    /// <summary>
    /// Writes the given long integer as little-endian bytes to the destination
    /// </summary>
    /// <param name="value"></param>
    /// <param name="destination"></param>
    /// <param name="offset"></param>
    public static void WriteInt64LittleEndian(long value, byte[] destination, int offset )
    {
        // Same order over 8 bytes; an offset too near the end throws after the lower bytes are
        // already written.
        destination[offset + 0] = (byte)((long)value);
        destination[offset + 1] = (byte)((long)value >> 8);
        destination[offset + 2] = (byte)((long)value >> 16);
        destination[offset + 3] = (byte)((long)value >>24);
        destination[offset + 4] = (byte)((long)value >> 32);
        destination[offset + 5] = (byte)((long)value >> 40);
        destination[offset + 6] = (byte)((long)value >> 48);
        destination[offset + 7] = (byte)((long)value >> 56);
    }

    /// <summary>
    /// Converts the given integer to little-endian bytes
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static byte[] ToInt32LittleEndianBytes(int value)
    {
        // BitConverter uses host order, which is little-endian here; otherwise each byte is
        // written explicitly.
        if (BitConverter.IsLittleEndian)
            return BitConverter.GetBytes(value);
        byte[] bytes = new byte[4];
        WriteInt32LittleEndian(value, bytes, 0);
        return bytes;
    }

    /// <summary>
    /// Converts the given long integer to little-endian bytes
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static byte[] ToInt64LittleEndianBytes(long value)
    {
        if (BitConverter.IsLittleEndian)
            return BitConverter.GetBytes(value);
        byte[] bytes = new byte[8];
        WriteInt64LittleEndian(value, bytes, 0);
        return bytes;
    }

    /// <summary>
    /// A static int ReadInt32LittleEndian() method to convert the the bytes to integer
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static int ReadInt32LittleEndian(byte[] bytes, int offset)
    {
        if (BitConverter.IsLittleEndian)
            return BitConverter.ToInt32(bytes, offset);
        // The top byte shifted by 24 sets the sign bit, so results match BitConverter.ToInt32,
        // e.g. FF FF FF FF gives -1.
        return (bytes[offset] | (bytes[offset + 1] << 8) | (bytes[offset + 2] << 16) | (bytes[offset + 3] << 24));
    }

    /// <summary>
    /// A static long ReadInt64LittleEndian() method to convert the the bytes to long integer
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static long ReadInt64LittleEndian(byte[] bytes, int offset)
    {
        if (BitConverter.IsLittleEndian)
            return BitConverter.ToInt64(bytes, offset);
        // Shifts are done on ulong because C# masks an int shift count to 5 bits, so a shift by 32
        // would not move the byte.
        return (long)((ulong)  bytes[offset]
                   | ((ulong)  bytes[offset+ 1] << 8)
                   | ((ulong)  bytes[offset+ 2] << 16)
                   | ((ulong)  bytes[offset+ 3] << 24)
                   | ((ulong)  bytes[offset+ 4] << 32)
                   | ((ulong)  bytes[offset+ 5] << 40)
                   | ((ulong)  bytes[offset+ 6] << 48)
                   | ((ulong)  bytes[offset+ 7] << 56));
    }

    /// <summary>
    /// A static float ReadSingleLittleEndian() method to convert the bytes to float
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static float ReadSingleLittleEndian(byte[] bytes, int offset)
    {
        float returnValue; 
        // BinaryReader reads little-endian on any host; the stream spans exactly 4 bytes and its
        // constructor throws if fewer remain after offset.
        if (BitConverter.IsLittleEndian && FloatBits.BitsMatch) return BitConverter.ToSingle(bytes, offset); 
        var stream = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes, offset, sizeof(float), false));            
        var value = stream.ReadSingle(); 
        stream.Close();
        returnValue = value;
        return returnValue; 
    }

    /// <summary>
    /// A static double ReadDoubleLittleEndian() method to convert the bytes to double
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static double ReadDoubleLittleEndian(byte[] bytes, int offset)
    {
        double returnValue;
        // Same fallback over 8 bytes.
        if (BitConverter.IsLittleEndian && BitCastUnion.IsBitLayoutValid) return BitConverter.ToDouble(bytes, offset);
        var stream = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes, offset, sizeof(double), false));
        var value    = stream.ReadDouble();
        stream.Close();
        returnValue = value;
        return returnValue;
    }
}
