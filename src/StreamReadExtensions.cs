/*
 * Reads streams into byte arrays. Each family funnels its overloads into the one taking a byte[]
 * buffer: integer sizes allocate a new buffer, 8192 bytes by default, and IByteSource overloads
 * use the array its ReadAllBytes returns. ReadAllBytes drains a stream into memory through
 * CopyStream, while ReadExactly fills a fixed range and throws if the stream ends first.
 */
using System;
using System.IO;

public static class StreamReadExtensions
{
    public static byte[] ReadAllBytes(Stream stream) => 
        ReadAllBytes(stream, 0x2000);

    public static byte[] ReadAllBytes(Stream stream, int bufferSize) {
        // A zero-length buffer would read nothing and end the copy loop at once.
        if (bufferSize < 1) {
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-467657631));
        }
        return ReadAllBytes(stream, new byte[bufferSize]);
    }

    public static byte[] ReadAllBytes(Stream stream, IByteSource buffer) => 
        ReadAllBytes(stream, buffer.ReadAllBytes());

    public static byte[] ReadAllBytes(Stream stream, byte[] buffer) {
        using (MemoryStream memoryStream = new MemoryStream()) {
            CopyStream(stream, memoryStream, buffer);
            // When the MemoryStream's internal buffer is exactly full it is returned without
            // copying; otherwise ToArray copies only the written bytes.
            if (memoryStream.Length == memoryStream.GetBuffer().Length) {
                return memoryStream.GetBuffer();
            }
            return memoryStream.ToArray();
        }
    }

    public static void CopyStream(Stream source, Stream destination) {
        CopyStream(source, destination, 0x2000);
    }

    public static void CopyStream(Stream source, Stream destination, int bufferSize) {
        if (bufferSize < 1) {
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-467657604));
        }
        CopyStream(source, destination, new byte[bufferSize]);
    }

    public static void CopyStream(Stream source, Stream destination, IByteSource buffer) {
        CopyStream(source, destination, buffer.ReadAllBytes());
    }

    public static void CopyStream(Stream source, Stream destination, byte[] buffer) {
        int count;
        // Read may return fewer bytes than asked; only 0 marks the end of the source.
        while ((count = source.Read(buffer, 0, buffer.Length)) > 0) {
            destination.Write(buffer, 0, count);
        }
    }

    public static byte[] ReadExactly(Stream stream, int length) => 
        ReadExactly(stream, new byte[length]);

    public static byte[] ReadExactly(Stream stream, IByteSource buffer) => 
        ReadExactly(stream, buffer.ReadAllBytes());

    public static byte[] ReadExactly(Stream stream, byte[] buffer) => 
        ReadExactly(stream, buffer, buffer.Length);

    public static byte[] ReadExactly(Stream stream, IByteSource buffer, int length) => 
        ReadExactly(stream, buffer.ReadAllBytes(), length);

    public static byte[] ReadExactly(Stream stream, byte[] buffer, int length) => 
        ReadExactly(stream, buffer, 0, length);

    public static byte[] ReadExactly(Stream stream, IByteSource buffer, int offset, int length) => 
        ReadExactly(stream, buffer.ReadAllBytes(), offset, length);

    public static byte[] ReadExactly(Stream stream, byte[] buffer, int offset, int length) {
        // An empty buffer always fails here, since no offset is below its length.
        if (offset < 0 || offset >= buffer.Length) {
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-467657717));
        }
        if (length < 1 || offset + length > buffer.Length) {
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-467657722));
        }
        int num = 0;
        // Example: length 10 with reads of 4 then 0 raises EndOfStreamException reporting 6
        // missing bytes; the second format argument is a resource string only when exactly 1 byte
        // is missing.
        while (num < length) {
            int num2 = stream.Read(buffer, offset + num, length - num);
            if (num2 == 0) {
                throw new EndOfStreamException(string.Format(ResourceStrings.Lookup(-467657699), length - num, ((length - num) == 1) ? ResourceStrings.Lookup(-467657256) : string.Empty));
            }
            num += num2;
        }
        // Returns the caller's buffer, now filled from offset through offset + length - 1.
        return buffer;
    }
}
