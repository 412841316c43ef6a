/*
 * Holds two independent in-memory caches, each created lazily on first store. The first is a fixed
 * pool of segments, looked up by Offset, which reuses the slot with the earliest timestamp. The
 * second is a set of weakly referenced byte-array copies looked up by int key, with a small ring
 * of strong references that keeps the most recently used copies from being collected. Segment
 * calls lock _syncRoot and buffer calls lock _bufferLock. Both Try methods return false until
 * something has been stored.
 */
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Caches quote data segments and buffers in memory.
/// </summary>
internal sealed class QuoteSeriesCache
{
    /// <summary>
    /// GetWidth slots, allocated once and overwritten in place; a slot's Timestamp decides when it
    /// is evicted.
    /// </summary>
    private BufferSegment[] _segments;
    /// <summary>
    /// Evicted offsets map to null instead of being removed; RemoveEmptyEntries clears them once
    /// the map holds more than twice GetWidth entries.
    /// </summary>
    private Dictionary<int, BufferSegment> _segmentIndex;
    private bool _initialized;
    private ViewSettings _settings;
    private Dictionary<int, WeakReference> _buffers;
    private object _bufferLock;
    /// <summary>
    /// Starts at GetMargin; after each purge it becomes twice the live count, with a minimum of 10
    /// (7 live gives 14, 3 live gives 10).
    /// </summary>
    private int _purgeThreshold;
    /// <summary>
    /// Ring of strong references sized by GetSpacing; _recentIndex is the next slot to overwrite.
    /// </summary>
    private object[] _recentBuffers;
    private int _recentIndex;
    private readonly object _syncRoot = new object();

    public QuoteSeriesCache(ViewSettings settings)
    {
        _settings = settings;
    }

    /// <summary>
    /// The flag is written last and read volatile, so a thread that sees true also sees every field
    /// built above; the re-check under the lock stops two threads from both building the fields.
    /// </summary>
    private void EnsureInitialized()
    {
        if (Volatile.Read(ref _initialized))
        {
            return;
        }
        lock (_syncRoot)
        {
            if (Volatile.Read(ref _initialized))
            {
                return;
            }
            _segments = new BufferSegment[_settings.GetWidth()];
            for (int i = 0; i < _settings.GetWidth(); i++)
            {
                _segments[i] = new BufferSegment();
            }
            _segmentIndex = new Dictionary<int, BufferSegment>();
            _buffers = new Dictionary<int, WeakReference>();
            _bufferLock = new object();
            _purgeThreshold = _settings.GetMargin();
            _recentBuffers = new object[_settings.GetSpacing()];
            Volatile.Write(ref _initialized, true);
        }
    }

    public void Store(BufferSegment segment)
    {
        EnsureInitialized();
        lock (_syncRoot)
        {
            BufferSegment target;
            // An offset already cached only gets its timestamp refreshed, which protects it from
            // the next eviction; its bytes are not replaced.
            if (_segmentIndex.TryGetValue(segment.Offset, out target) && target != null)
            {
                target.Timestamp = segment.Timestamp;
                return;
            }
            // Linear scan for the slot with the earliest timestamp; on ties, the lowest index
            // wins.
            int oldestIndex = 0;
            DateTime oldest = _segments[0].Timestamp;
            for (int i = 1; i < _settings.GetWidth(); i++)
            {
                if (_segments[i].Timestamp < oldest)
                {
                    oldestIndex = i;
                    oldest = _segments[i].Timestamp;
                }
            }
            target = _segments[oldestIndex];
            // The byte buffer is allocated the first time a slot is used.
            if (target.Buffer == null)
            {
                target.Buffer = new byte[_settings.GetOpacity()];
            }
            else
            {
                // Unhooks the slot's old offset before CopySegment overwrites target.Offset, so
                // the old offset can no longer reach the new data.
                _segmentIndex[target.Offset] = null;
            }
            CopySegment(segment, target);
            _segmentIndex[target.Offset] = target;
            if (_segmentIndex.Count > _settings.GetWidth() * 2)
            {
                RemoveEmptyEntries();
            }
        }
    }

    private void RemoveEmptyEntries()
    {
        Dictionary<int, BufferSegment> index = _segmentIndex;
        List<int> emptyKeys = new List<int>();
        foreach (KeyValuePair<int, BufferSegment> entry in index)
        {
            if (entry.Value == null)
            {
                emptyKeys.Add(entry.Key);
            }
        }
        foreach (int key in emptyKeys)
        {
            index.Remove(key);
        }
    }

    public bool TryUpdate(int offset, ref BufferSegment target)
    {
        // Checked without taking the lock; before the first Store there is nothing to find.
        if (!Volatile.Read(ref _initialized))
        {
            return false;
        }
        lock (_syncRoot)
        {
            BufferSegment cached;
            if (_segmentIndex.TryGetValue(offset, out cached) && cached != null)
            {
                // Copying from the cached slot also stamps it with the current time, so a hit
                // counts as recent use.
                CopySegment(cached, target);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Copies exactly GetOpacity bytes, so both buffers must be at least that long. The source is
    /// stamped first so that both segments end up with the same timestamp.
    /// </summary>
    private void CopySegment(BufferSegment source, BufferSegment target)
    {
        source.Timestamp = DateTime.UtcNow;
        target.Offset = source.Offset;
        target.Length = source.Length;
        target.Timestamp = source.Timestamp;
        Buffer.BlockCopy(source.Buffer, 0, target.Buffer, 0, _settings.GetOpacity());
    }

    /// <summary>
    /// Returns early if the buffer is already held. Otherwise it overwrites the oldest ring slot;
    /// with GetSpacing 3, after A, B and C, storing D replaces A.
    /// </summary>
    private void KeepAlive(object buffer)
    {
        for (int i = 0; i < _recentBuffers.Length; i++)
        {
            if (_recentBuffers[i] == buffer)
            {
                return;
            }
        }
        _recentBuffers[_recentIndex] = buffer;
        _recentIndex++;
        if (_recentIndex == _recentBuffers.Length)
        {
            _recentIndex = 0;
        }
    }

    /// <summary>
    /// Rebuilds the map with only the still-alive references, and only once the count reaches the
    /// threshold.
    /// </summary>
    private void PurgeDeadReferences()
    {
        if (_buffers.Count >= _purgeThreshold)
        {
            Dictionary<int, WeakReference> alive = new Dictionary<int, WeakReference>();
            foreach (KeyValuePair<int, WeakReference> entry in _buffers)
            {
                if (!entry.Value.IsAlive)
                {
                    continue;
                }
                alive.Add(entry.Key, entry.Value);
            }
            _buffers = alive;
            _purgeThreshold = Math.Max(alive.Count * 2, 10);
        }
    }

    public void StoreBuffer(int key, byte[] data, int offset, int length, bool isPartial)
    {
        EnsureInitialized();
        lock (_bufferLock)
        {
            WeakReference reference;
            CachedBuffer cached;
            if (_buffers.TryGetValue(key, out reference) && (cached = reference.Target as CachedBuffer) != null)
            {
                // An existing live copy is replaced only by a longer one; an equal or shorter
                // store leaves its data and IsPartial as they were.
                if (cached.Data.Length < length)
                {
                    cached.Assign(data, offset, length, isPartial);
                }
            }
            else
            {
                // Purging happens only on the insert path, before the new entry is added.
                PurgeDeadReferences();
                cached = new CachedBuffer(data, offset, length, isPartial);
                _buffers[key] = new WeakReference(cached);
            }
            KeepAlive(cached);
        }
    }

    public bool TryReadBuffer(int key, byte[] buffer, int offset, int length, out int read)
    {
        read = 0;
        if (!Volatile.Read(ref _initialized))
        {
            return false;
        }
        lock (_bufferLock)
        {
            WeakReference reference;
            if (!_buffers.TryGetValue(key, out reference))
            {
                return false;
            }
            CachedBuffer cached = reference.Target as CachedBuffer;
            if (cached == null)
            {
                return false;
            }
            // A longer cached copy gives just length bytes, taken from its start. A shorter one is
            // served only if partial: with length 100 and 60 cached, partial gives read 60, and
            // complete returns false.
            int available = cached.Data.Length;
            read = length;
            if (available < length)
            {
                if (!cached.IsPartial)
                {
                    return false;
                }
                read = available;
            }
            Buffer.BlockCopy(cached.Data, 0, buffer, offset, read);
            KeepAlive(cached);
            return true;
        }
    }

    /// <summary>
    /// Owns its own copy; Data.Length always equals the length most recently assigned.
    /// </summary>
    private sealed class CachedBuffer
    {
        public byte[] Data;
        public bool IsPartial;

        public CachedBuffer(byte[] data, int offset, int length, bool isPartial)
        {
            Assign(data, offset, length, isPartial);
        }

        public void Assign(byte[] data, int offset, int length, bool isPartial)
        {
            Data = new byte[length];
            Buffer.BlockCopy(data, offset, Data, 0, length);
            IsPartial = isPartial;
        }
    }
}
