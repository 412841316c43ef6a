/*
 * Describes a slice of a byte array by offset and length, with a timestamp.
 */
using System;

internal sealed class BufferSegment {
    public byte[] Buffer;
    public int Offset;
    public int Length;
    public DateTime Timestamp;
}
