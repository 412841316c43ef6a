/*
 * Holds its own copy of a byte array or of a slice of one, and GetBytes hands out a fresh copy
 * each time, so changes to the source array or to a returned array never reach the stored bytes.
 */
using System;

internal sealed class ByteBuffer : ByteSequence
{
    private readonly byte[] bytes;

    public ByteBuffer(byte[] bytes)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467437365));
        }

        this.bytes = (byte[])bytes.Clone();
    }

    public ByteBuffer(byte[] bytes, int offset, int count)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467437370));
        }

        // Offset may equal the array length, so a 10-byte array with offset 10 and count 0 gives
        // an empty buffer.
        if (offset < 0 || offset > bytes.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-467437347));
        }

        // The end is checked as offset + count, so on a 10-byte array offset 4 with count 7
        // reaches 11 and is rejected.
        if (count < 0 || offset + count > bytes.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-467437336));
        }

        this.bytes = new byte[count];
        Array.Copy(bytes, offset, this.bytes, 0, count);
    }

    public byte[] GetBytes() => (byte[])bytes.Clone();
}
