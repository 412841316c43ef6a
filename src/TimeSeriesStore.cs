/*
 * Stores records of type T in one file as fixed-length slots kept in timestamp order after a
 * metadata block, and reads and writes them through a memory-mapped accessor. Each public method
 * takes the read or write lock from _fileSync. Write methods use FindIndex's binary search on
 * timestamps to choose between appending, inserting, overwriting, merging, removing or truncating.
 * They then call SaveHeader so that the count and the first and last dates held in
 * _arquivoDbDiario are written back. The constructor writes fresh metadata for an empty file, and
 * restarts the file as empty when loading fails or the file size disagrees with the stored count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class TimeSeriesStore<T> : IDisposable
{
    /// <summary>
    /// Set once by Dispose through TryAcquire, and checked by ThrowIfDisposed at the start of most
    /// public methods.
    /// </summary>
    private readonly OneTimeLatch _disposed;
    private readonly LogFileNameFormatter _logger;
    private readonly ReaderWriterLockWrapper _fileSync;
    private readonly MemoryMappedViewAccessor _memoryMappedViewAccessor;
    private readonly IVersionedRecord<T> _packager;
    private readonly TimeSeriesStoreHeader _header;
    /// <summary>
    /// Holds the record count and the first and last timestamps that the methods below keep in step
    /// with the slots. Its GetLength is the byte offset of record 0, which GetOffset uses.
    /// </summary>
    private readonly CacheFileHeader<T> _arquivoDbDiario;
    private readonly string _path;

    public TimeSeriesStore(string path, IVersionedRecord<T> recordType)
    {
        _disposed = new OneTimeLatch(false);
        _logger = new LogFileNameFormatter();
        _fileSync = new ReaderWriterLockWrapper();
        _path = path;
        _packager = recordType;
        _header = new TimeSeriesStoreHeader(CURRENT_VERSION);
        // Rejects a header whose version is newer than CURRENT_VERSION.
        if (_header.Version > CURRENT_VERSION)
            throw new VersionMismatchException(ResourceStrings.Lookup(-467481158));
        _arquivoDbDiario = new CacheFileHeader<T>(recordType);
        PathUtil.EnsureDirectory(path);
        _memoryMappedViewAccessor = new MemoryMappedViewAccessor(path);
        // An empty file gets new metadata; any other file has its existing metadata loaded
        // instead.
        if (_memoryMappedViewAccessor.IsEmpty())
            InitializeMemoryMap();
        else
        {
            // A failed load is logged with the path and exception message, and the file is cut to
            // zero bytes and re-initialized, so construction still succeeds with an empty store.
            try
            {
                InitializeMemoryMapInCase();
            }
            catch (Exception ex)
            {
                string message = string.Format(ResourceStrings.Lookup(-467481219), path, ex.Message);
                _logger.LogError(message, ResourceStrings.Lookup(-467483953), ResourceStrings.Lookup(-467467278), 100);
                _memoryMappedViewAccessor.Truncate(0L);
                InitializeMemoryMap();
            }
            // The file length must end exactly after the last slot; e.g. metadata length 64,
            // record length 16 and Count 10 require 224 bytes.
            if (!CheckFileSize())
            {
                string message2 = string.Format(ResourceStrings.Lookup(-467483970), path);
                _logger.LogError(message2, ResourceStrings.Lookup(-467483953), ResourceStrings.Lookup(-467467278), 109);
                // Unlike the catch path, the metadata loaded here is kept in memory, so Reset
                // clears the old count and dates before the file is rebuilt.
                _arquivoDbDiario.Reset();
                _memoryMappedViewAccessor.Truncate(0L);
                InitializeMemoryMap();
            }
        }
    }
    /// <summary>
    /// Static readonly fields are initialized before any instance constructor runs, so this
    /// declaration's position after the constructor does not matter.
    /// </summary>
    private static readonly Version CURRENT_VERSION = VersionInfo2.ApiVersion;

    public string GetPath()
    {
        return _path;
    }

    public long Count
    {
        get
        {
            using (_fileSync.AcquireReadLock())
            {
                return _arquivoDbDiario.Count;
            }
        }
    }

    /// <summary>
    /// Returns the date cached in the metadata rather than reading the last slot.
    /// </summary>
    public DateTime GetLastTimestamp()
    {
        using (_fileSync.AcquireReadLock())
        {
            return _arquivoDbDiario.GetLastDate();
        }
    }

    public DateTime GetFirstTimestamp()
    {
        using (_fileSync.AcquireReadLock())
        {
            return _arquivoDbDiario.GetFirstDate();
        }
    }

    private bool CheckFileSize()
    {
        return GetOffset(_arquivoDbDiario.Count) == _memoryMappedViewAccessor.GetSize();
    }

    private void InitializeMemoryMap()
    {
        _header.WriteMetadata(_memoryMappedViewAccessor);
        _arquivoDbDiario.WriteMetadata(_memoryMappedViewAccessor);
    }

    private void InitializeMemoryMapInCase()
    {
        _header.WriteBinary(_memoryMappedViewAccessor);
        _arquivoDbDiario.WriteBinary(_memoryMappedViewAccessor);
    }

    /// <summary>
    /// Seeks back to the metadata's position and rewrites it, so that count and date changes made
    /// in memory reach the file; every write path calls this inside the write lock.
    /// </summary>
    private void SaveHeader()
    {
        _memoryMappedViewAccessor.SetPosition(_arquivoDbDiario.GetPosition());
        _arquivoDbDiario.WriteMetadata(_memoryMappedViewAccessor);
    }

    /// <summary>
    /// Orders by timestamp alone, so two records with the same timestamp compare equal, which
    /// MergeAt treats as a replacement.
    /// </summary>
    private int CompareRecords(T first, T second)
    {
        return _packager.GetTimestamp(first).CompareTo(_packager.GetTimestamp(second));
    }

    /// <summary>
    /// Returns the index of an exact timestamp match, or else the bitwise complement of the
    /// insertion point. Times before the first record give -1, which is ~0, and times after the
    /// last give ~Count; e.g. Count 5 gives -6, and callers apply ~ to get 5.
    /// </summary>
    private long FindIndex(DateTime timestamp)
    {
        if (_arquivoDbDiario.Count == 0L)
            return -1L;
        if (timestamp < _arquivoDbDiario.GetFirstDate())
            return -1L;
        if (timestamp > _arquivoDbDiario.GetLastDate())
            return ~_arquivoDbDiario.Count;
        // Each probe seeks to a slot and deserializes it, which moves the accessor's position, so
        // callers seek again before writing.
        Func<long, DateTime> timestampAt = index => _packager.GetTimestamp(ReadRecord(index));
        Func<DateTime, DateTime, int> compare = (x, y) => x.CompareTo(y);
        return BinarySearchHelper.BinarySearchCore<DateTime>(timestamp, 0L, _arquivoDbDiario.Count, true, false, timestampAt, compare);
    }

    private long FindIndex(T record)
    {
        return FindIndex(_packager.GetTimestamp(record));
    }

    /// <summary>
    /// E.g. metadata length 64, record length 16 and index 3 give 64 + 48 = 112.
    /// </summary>
    private long GetOffset(long index)
    {
        return _arquivoDbDiario.GetLength() + _packager.GetLength() * index;
    }

    private void SeekToRecord(long index)
    {
        _memoryMappedViewAccessor.SetPosition(GetOffset(index));
    }

    private void SeekToEnd()
    {
        _memoryMappedViewAccessor.SetPosition(GetOffset(_arquivoDbDiario.Count));
    }

    /// <summary>
    /// Both indices must lie in [0, Count), because the method reads the records at those indices.
    /// </summary>
    private IDateRange GetRange(long firstIndex, long lastIndex)
    {
        T first = ReadRecord(firstIndex);
        T last = ReadRecord(lastIndex);
        return new DateRange(_packager.GetTimestamp(first), _packager.GetTimestamp(last));
    }

    private T ReadRecord(long index)
    {
        SeekToRecord(index);
        return _packager.Deserialize(_memoryMappedViewAccessor);
    }

    /// <summary>
    /// This is an iterator, so the seek happens only on the first MoveNext. Callers call ToArray
    /// before seeking to write so that the whole tail is in memory before its slots are
    /// overwritten. With startIndex equal to Count it yields nothing.
    /// </summary>
    private IEnumerable<T> EnumerateFrom(long startIndex)
    {
        long count = _arquivoDbDiario.Count - startIndex;
        SeekToRecord(startIndex);
        for (int i = 0; i < count; i++)
            yield return _packager.Deserialize(_memoryMappedViewAccessor);
    }

    /// <summary>
    /// Replaces a slot in place without changing Count, and updates the first or last date when the
    /// slot is at either end.
    /// </summary>
    private void Overwrite(long index, T record)
    {
        SeekToRecord(index);
        _packager.Serialize(_memoryMappedViewAccessor, record);
        if (index == 0L)
            _arquivoDbDiario.SetFirstDate(_packager.GetTimestamp(record));
        if (index == _arquivoDbDiario.Count - 1L)
            _arquivoDbDiario.SetLastDate(_packager.GetTimestamp(record));
    }

    /// <summary>
    /// Reads every record from index onward; because that tail is sorted, Array.BinarySearch with
    /// the timestamp comparer finds same-timestamp matches, which are replaced in place. The other
    /// records are collected in added, sorted together with the tail and written back from index.
    /// For a tail of 20,30 and records 20,25, the 20 is replaced, 25 is added, the slots become
    /// 20,25,30, and Count grows by 1.
    /// </summary>
    private long MergeAt(long index, IList<T> records)
    {
        if (records.Count == 0)
            return 0L;
        T[] tail = EnumerateFrom(index).ToArray();
        ResultList<T> added = new ResultList<T>(records.Count);
        Comparer<T> comparer = Comparer<T>.Create(CompareRecords);
        foreach (T record in records)
        {
            int found = Array.BinarySearch(tail, record, comparer);
            if (found >= 0)
                tail[found] = record;
            else
                added.Add(record);
        }
        SeekToRecord(index);
        // merged is evaluated again by First and Last, and each evaluation sorts again.
        IOrderedEnumerable<T> merged = added.Concat(tail).OrderBy(r => _packager.GetTimestamp(r));
        foreach (T record in merged)
            _packager.Serialize(_memoryMappedViewAccessor, record);
        if (index == 0L)
        {
            T first = merged.First();
            _arquivoDbDiario.SetFirstDate(_packager.GetTimestamp(first));
        }
        // merged runs to the end of the file, so its last record is always the store's last
        // record.
        T last = merged.Last();
        _arquivoDbDiario.SetLastDate(_packager.GetTimestamp(last));
        _arquivoDbDiario.Count += added.Count;
        return added.Count;
    }

    /// <summary>
    /// Writes the new records and then the old tail shifted right by records.Count slots.
    /// </summary>
    private void InsertRangeAt(long index, IList<T> records)
    {
        if (records.Count == 0)
            return;
        T[] tail = EnumerateFrom(index).ToArray();
        SeekToRecord(index);
        foreach (T record in records.Concat(tail))
            _packager.Serialize(_memoryMappedViewAccessor, record);
        if (index == 0L)
        {
            T first = records.First();
            _arquivoDbDiario.SetFirstDate(_packager.GetTimestamp(first));
        }
        // This is checked before Count grows, so it holds only when inserting at the end.
        if (index == _arquivoDbDiario.Count)
        {
            T last = records.Last();
            _arquivoDbDiario.SetLastDate(_packager.GetTimestamp(last));
        }
        _arquivoDbDiario.Count += records.Count;
    }

    /// <summary>
    /// Shifts the tail one slot to the right to make room; the index comparison with Count happens
    /// before the increment.
    /// </summary>
    private void InsertAt(long index, T record)
    {
        T[] tail = EnumerateFrom(index).ToArray();
        SeekToRecord(index);
        _packager.Serialize(_memoryMappedViewAccessor, record);
        foreach (T next in tail)
            _packager.Serialize(_memoryMappedViewAccessor, next);
        if (index == 0L)
            _arquivoDbDiario.SetFirstDate(_packager.GetTimestamp(record));
        if (index == _arquivoDbDiario.Count)
            _arquivoDbDiario.SetLastDate(_packager.GetTimestamp(record));
        _arquivoDbDiario.Count++;
    }

    private void Append(T record)
    {
        SeekToEnd();
        _packager.Serialize(_memoryMappedViewAccessor, record);
        DateTime timestamp = _packager.GetTimestamp(record);
        _arquivoDbDiario.Count++;
        _arquivoDbDiario.SetLastDate(timestamp);
        // Count has already been incremented, so a value of 1 means the store was empty.
        if (_arquivoDbDiario.Count == 1L)
            _arquivoDbDiario.SetFirstDate(timestamp);
    }

    private void Append(IList<T> records)
    {
        if (records.Count == 0)
            return;
        SeekToEnd();
        foreach (T record in records)
            _packager.Serialize(_memoryMappedViewAccessor, record);
        DateTime last = _packager.GetTimestamp(records.Last());
        _arquivoDbDiario.Count += records.Count;
        _arquivoDbDiario.SetLastDate(last);
        // After the increase, a Count equal to records.Count means the store was empty beforehand.
        if (_arquivoDbDiario.Count == records.Count)
        {
            DateTime first = _packager.GetTimestamp(records.First());
            _arquivoDbDiario.SetFirstDate(first);
        }
    }

    private void RemoveAt(long index)
    {
        // Removing the last slot only shortens the file, then reads the new last record for the
        // last date, or resets the metadata when nothing is left.
        if (index == _arquivoDbDiario.Count - 1L)
        {
            _memoryMappedViewAccessor.Truncate(GetOffset(index));
            _arquivoDbDiario.Count--;
            if (_arquivoDbDiario.Count > 0L)
            {
                T last = ReadRecord(_arquivoDbDiario.Count - 1L);
                _arquivoDbDiario.SetLastDate(_packager.GetTimestamp(last));
                return;
            }
            _arquivoDbDiario.Reset();
            return;
        }
        // Shifts the records after index one slot to the left, then cuts off the now-duplicated
        // final slot; GetOffset(Count - 1) is taken before the decrement, so it is the start of
        // the old last slot.
        T[] tail = EnumerateFrom(index + 1L).ToArray();
        SeekToRecord(index);
        foreach (T record in tail)
            _packager.Serialize(_memoryMappedViewAccessor, record);
        _memoryMappedViewAccessor.Truncate(GetOffset(_arquivoDbDiario.Count - 1L));
        _arquivoDbDiario.Count--;
        // The last record is unchanged here, so only the first date may need rereading.
        if (index == 0L)
        {
            T first = ReadRecord(0L);
            _arquivoDbDiario.SetFirstDate(_packager.GetTimestamp(first));
        }
    }

    /// <summary>
    /// Drops the slot at index and every slot after it; index 0 empties the store and resets its
    /// metadata.
    /// </summary>
    private void TruncateAt(long index)
    {
        _memoryMappedViewAccessor.Truncate(GetOffset(index));
        _arquivoDbDiario.Count = index;
        if (_arquivoDbDiario.Count > 0L)
        {
            T last = ReadRecord(_arquivoDbDiario.Count - 1L);
            _arquivoDbDiario.SetLastDate(_packager.GetTimestamp(last));
            return;
        }
        _arquivoDbDiario.Reset();
    }

    /// <summary>
    /// Appends when the store is empty or the record is later than all others, and inserts at 0
    /// when it is earlier than all. Otherwise an exact timestamp overwrites and a new one is
    /// inserted in order; e.g. with 10,20,30 stored, adding 25 gets ~2 from FindIndex and goes to
    /// index 2.
    /// </summary>
    public void Add(T record)
    {
        ThrowIfDisposed();
        DateTime timestamp = _packager.GetTimestamp(record);
        using (_fileSync.AcquireWriteLock())
        {
            if (_arquivoDbDiario.Count == 0L || timestamp > _arquivoDbDiario.GetLastDate())
                Append(record);
            else if (timestamp < _arquivoDbDiario.GetFirstDate())
                InsertAt(0L, record);
            else
            {
                long index = FindIndex(record);
                if (index >= 0L)
                    Overwrite(index, record);
                else
                    InsertAt(~index, record);
            }
            SaveHeader();
        }
    }

    /// <summary>
    /// Uses the list's first and last timestamps as its span; a list after the stored data is
    /// appended, a list before it is inserted at 0, and an overlapping list is merged from the
    /// position of its first timestamp.
    /// </summary>
    public void AddRange(IList<T> records)
    {
        ThrowIfDisposed();
        if (records.Count == 0)
            return;
        DateTime first = _packager.GetTimestamp(records.First());
        DateTime last = _packager.GetTimestamp(records.Last());
        using (_fileSync.AcquireWriteLock())
        {
            if (_arquivoDbDiario.Count == 0L || first > _arquivoDbDiario.GetLastDate())
                Append(records);
            else if (last < _arquivoDbDiario.GetFirstDate())
                InsertRangeAt(0L, records);
            else
            {
                long found = FindIndex(records.First());
                long index = found >= 0L ? found : ~found;
                MergeAt(index, records);
            }
            SaveHeader();
        }
    }

    /// <summary>
    /// Returns an empty DateRange for an empty store, and the full range when count is at least
    /// Count.
    /// </summary>
    public IDateRange GetRecent(long count)
    {
        ThrowIfDisposed();
        using (_fileSync.AcquireReadLock())
        {
            if (_arquivoDbDiario.Count == 0L)
                return new DateRange();
            if (_arquivoDbDiario.Count <= count)
                return GetRange(0L, _arquivoDbDiario.Count - 1L);
            // This starts count records from the end, so for Count 10 and count 3 the
            // range is from index 7 to index 9.
            long firstIndex = _arquivoDbDiario.Count - count;
            long lastIndex = _arquivoDbDiario.Count - 1L;
            return GetRange(firstIndex, lastIndex);
        }
    }

    /// <summary>
    /// Cast throws InvalidCastException if a deserialized record is not a SubT.
    /// </summary>
    public ResultList<SubT> TakeLast<SubT>(long count) where SubT : T
    {
        ThrowIfDisposed();
        using (_fileSync.AcquireReadLock())
        {
            if (_arquivoDbDiario.Count == 0L)
                return new ResultList<SubT>();
            if (_arquivoDbDiario.Count <= count)
                return EnumerableExtensions.ToBufferedList(EnumerateFrom(0L).Cast<SubT>());
            return EnumerableExtensions.ToBufferedList(EnumerateFrom(_arquivoDbDiario.Count - count).Cast<SubT>());
        }
    }

    public ResultList<SubT> GetAll<SubT>() where SubT : T
    {
        ThrowIfDisposed();
        using (_fileSync.AcquireReadLock())
        {
            if (_arquivoDbDiario.Count == 0L)
                return new ResultList<SubT>();
            return EnumerableExtensions.ToBufferedList(EnumerateFrom(0L).Cast<SubT>());
        }
    }

    /// <summary>
    /// Returns records with timestamp at or after from: a time before all records maps to index 0,
    /// and one after all maps to Count, which yields nothing.
    /// </summary>
    public ResultList<SubT> GetFrom<SubT>(DateTime from) where SubT : T
    {
        ThrowIfDisposed();
        using (_fileSync.AcquireReadLock())
        {
            if (_arquivoDbDiario.Count == 0L)
                return new ResultList<SubT>();
            long found = FindIndex(from);
            long index = found >= 0L ? found : ~found;
            return EnumerableExtensions.ToBufferedList(EnumerateFrom(index).Cast<SubT>());
        }
    }

    /// <summary>
    /// Only an exact timestamp match is removed; otherwise it returns false without saving the
    /// header.
    /// </summary>
    public bool TryRemove(DateTime timestamp)
    {
        ThrowIfDisposed();
        using (_fileSync.AcquireWriteLock())
        {
            long index = FindIndex(timestamp);
            if (index < 0L)
                return false;
            RemoveAt(index);
            SaveHeader();
            return true;
        }
    }

    /// <summary>
    /// Drops every record at or after from; a time later than all records gives index Count, which
    /// keeps all records.
    /// </summary>
    public void RemoveFrom(DateTime from)
    {
        ThrowIfDisposed();
        using (_fileSync.AcquireWriteLock())
        {
            if (_arquivoDbDiario.Count == 0L)
                return;
            long found = FindIndex(from);
            long index = found >= 0L ? found : ~found;
            TruncateAt(index);
            SaveHeader();
        }
    }

    public void Clear()
    {
        ThrowIfDisposed();
        using (_fileSync.AcquireWriteLock())
        {
            if (_arquivoDbDiario.Count == 0L)
                return;
            TruncateAt(0L);
            SaveHeader();
        }
    }

    protected void ThrowIfDisposed()
    {
        if (_disposed.IsSet())
            throw new ObjectDisposedException(GetType().Name);
    }

    void IDisposable.Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// TryAcquire lets only the first call proceed. The write lock waits out current readers and
    /// writers before the accessor is disposed, and the lock itself is disposed only after the
    /// using block has released it.
    /// </summary>
    protected void Dispose(bool disposing)
    {
        if (_disposed.TryAcquire())
        {
            using (_fileSync.AcquireWriteLock())
            {
                if (disposing)
                    _memoryMappedViewAccessor.Dispose();
            }
            if (disposing)
                _fileSync.Dispose();
        }
    }
}
