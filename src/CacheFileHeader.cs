using System;
using System.IO;

/// <summary>Header of a cached data file.</summary>
public sealed class CacheFileHeader<T0> : IStreamWriter
{
    #region Fields

    /// <summary>The record the header belongs to.</summary>
    private readonly IVersionedRecord<T0> _Record;

    /// <summary>Identifier of the record.</summary>
    private Guid _Guid;

    /// <summary>Version of the stored data.</summary>
    private Version _Version;

    /// <summary>Number of stored entries.</summary>
    private long _Count;

    /// <summary>A <see cref="System.DateTime"/> representing the first date.</summary>
    private DateTime _FirstDate;

    /// <summary>A <see cref="System.DateTime"/> representing the last date.</summary>
    private DateTime _LastDate;

    /// <summary>
    /// A <see cref="long"/> representing the byte position at which the serialized object header starts at.
    /// </summary>
    private long _Position;

    /// <summary>
    /// A <see cref="long"/> representing the byte position at which the serialized object header ends at.
    /// </summary>
    private long _Length;

    #endregion

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="CacheFileHeader{T0}"/>
    /// class.
    /// </summary>
    /// <param name="record">
    /// The record the header belongs to.
    /// </param>
    public CacheFileHeader(IVersionedRecord<T0> record)
    {
        // Only the identifier and version come from the record; Reset then zeroes the count and
        // dates.
        _Record = record;
        SetGuid(record.GetIdentifier());
        SetVersion(record.Version);
        Reset();
    }

    /// <summary>Gets the <see cref="Guid"/> of the record.</summary>
    public Guid GetGuid()
    {
        return _Guid;
    }

    /// <summary>Sets the <see cref="Guid"/> of the record.</summary>
    private void SetGuid(Guid guid)
    {
        _Guid = guid;
    }

    /// <summary>Gets the <see cref="System.Version"/> of the stored data.</summary>
    public Version GetVersion()
    {
        return _Version;
    }

    /// <summary>Sets the <see cref="System.Version"/> of the stored data.</summary>
    private void SetVersion(Version version)
    {
        _Version = version;
    }

    /// <summary>Gets the number of stored entries.</summary>
    public long Count
    {
        get
        {
            return _Count;
        }

        set
        {
            _Count = value;
        }
    }

    /// <summary>
    /// Gets the <see cref="System.DateTime"/> representing the first date.
    /// </summary>
    public DateTime GetFirstDate()
    {
        return _FirstDate;
    }

    /// <summary>
    /// Sets the <see cref="System.DateTime"/> representing the first date.
    /// </summary>
    public void SetFirstDate(DateTime dateTime)
    {
        _FirstDate = dateTime;
    }

    /// <summary>
    /// Gets the <see cref="System.DateTime"/> representing the last date.
    /// </summary>
    public DateTime GetLastDate()
    {
        return _LastDate;
    }

    /// <summary>
    /// Sets the <see cref="System.DateTime"/> representing the last date.
    /// </summary>
    public void SetLastDate(DateTime dateTime)
    {
        _LastDate = dateTime;
    }

    /// <summary>
    /// Gets a <see cref="long"/> representing the <see cref="byte"/> position at which the serialized object
    /// starts.
    /// </summary>
    public long GetPosition()
    {
        return _Position;
    }

    /// <summary>
    /// Sets a <see cref="long"/> representing the <see cref="byte"/> position at which the serialized object
    /// starts.
    /// </summary>
    private void SetPosition(long position)
    {
        _Position = position;
    }

    /// <summary>
    /// Gets a <see cref="long"/> representing the <see cref="byte"/> position at which the serialized object
    /// ends.
    /// </summary>
    public long GetLength()
    {
        return _Length;
    }

    /// <summary>
    /// Sets a <see cref="long"/> representing the <see cref="byte"/> position at which the serialized object
    /// ends.
    /// </summary>
    private void SetLength(long length)
    {
        _Length = length;
    }

    /// <summary>Gets the number of bytes the serialized object takes up.</summary>
    public long GetCapacity()
    {
        var length = GetLength();
        // Length holds the end position, not a size: with position 100 and length 340, the object
        // takes 240 bytes.
        var returnValue = length - GetPosition();
        return returnValue;
    }

    /// <summary>Resets the <see cref="CacheFileHeader{T0}"/> state.</summary>
    public void Reset()
    {
        // Identifier, version, position and length are kept; only the count and the date range are
        // cleared.
        Count = 0;
        SetFirstDate(DateTime.MinValue);
        SetLastDate(DateTime.MinValue);
    }

    /// <summary>Reads the header from the specified stream.</summary>
    public void WriteBinary(IBinaryStream stream)
    {
        // The order is a position Int64, then a nested element (guid, version, count, first date,
        // last date), then a closing Int64. It must match the write side exactly.
        SetPosition(stream.ReadInt64());

        using (var element = stream.ReadNested())
        {
            SetGuid(element.ReadGuid());

            // A header with another record's identifier is rejected as a format error before
            // anything else is read from the element.
            if (GetGuid() != _Record.GetIdentifier())
            {
                throw new FileFormatException(ResourceStrings.Lookup(-467481448));
            }

            SetVersion(VersionSerializer.ReadVersion(element));

            // Data from an older or equal version is accepted; only data newer than the record's
            // version throws.
            if (GetVersion() > _Record.Version)
            {
                throw new VersionMismatchException(ResourceStrings.Lookup(-467481413));
            }

            Count = element.ReadOffset();

            var firstDate = element.ReadOffset();

            // Dates are stored as DateTime.ToBinary values, so FromBinary restores the Kind as
            // well as the ticks.
            SetFirstDate(DateTime.FromBinary(firstDate));

            var lastDate = element.ReadOffset();

            SetLastDate(DateTime.FromBinary(lastDate));
        }

        SetLength(stream.ReadInt64());
    }

    /// <summary>Writes the header to the specified store.</summary>
    public void WriteMetadata(IBinaryStore store)
    {
        SetPosition(store.ReadInt64());

        using (var writer = new StateWriter())
        {
            writer.WriteGuid(GetGuid());

            VersionSerializer.WriteVersion(writer, GetVersion());

            writer.WriteLength(Count);
            writer.WriteLength(GetFirstDate().ToBinary());
            writer.WriteLength(GetLastDate().ToBinary());
            // Flushed before ReadAllBytes so that any buffered bytes are part of the payload.
            writer.Flush();

            // The header payload is stored as a checksummed section (read back by ReadNested),
            // not as raw bytes.
            store.WriteBytes(writer.ReadAllBytes());
        }

        SetLength(store.ReadInt64());
    }
}
