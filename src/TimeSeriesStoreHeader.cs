/*
 * Header record of a time-series store: a fixed marker and a version, framed by position and
 * length values. WriteMetadata reads the position, writes the marker and version, then reads the
 * length. WriteBinary reads the same layout and rejects a stream whose marker does not match.
 */
using System;
using System.IO;

public sealed class TimeSeriesStoreHeader : IStreamWriter
{
    private const int HeaderMarker = -1083019155;

    private Version version;
    private long position;
    private long length;

    public TimeSeriesStoreHeader(Version version)
    {
        Version = version;
    }

    public Version Version
    {
        get { return version; }
        private set { version = value; }
    }

    public long GetPosition()
    {
        return position;
    }

    private void SetPosition(long value)
    {
        position = value;
    }

    public long GetLength()
    {
        return length;
    }

    private void SetLength(long value)
    {
        length = value;
    }

    /// <summary>
    /// Space left between position and length; for example, position 16 and length 1024 give 1008.
    /// </summary>
    public long GetCapacity()
    {
        return GetLength() - GetPosition();
    }

    public void WriteMetadata(IBinaryStore store)
    {
        SetPosition(store.ReadInt64());
        store.WriteInt32(HeaderMarker);
        VersionSerializer.WriteVersion(store, Version);
        SetLength(store.ReadInt64());
    }

    public void WriteBinary(IBinaryStream stream)
    {
        SetPosition(stream.ReadInt64());
        // By the time this throws, the position has already been overwritten but the version has
        // not.
        if (stream.ReadInt32() != HeaderMarker)
        {
            throw new FileFormatException(ResourceStrings.Lookup(-467481476));
        }
        Version = VersionSerializer.ReadVersion(stream);
        SetLength(stream.ReadInt64());
    }
}
