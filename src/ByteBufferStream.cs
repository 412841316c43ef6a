/*
 * Implements a stream over a byte array using absolute indices into that array. origin marks where
 * the stream's data begins, position and length are absolute, and every public offset or length
 * adds or subtracts origin. Only the capacity-only constructor gives a growable buffer, and writes
 * past the end grow it through EnsureCapacity and SetCapacity. Gaps left by seeking beyond the end
 * are zero-filled before the write. Most members throw once Dispose has cleared isOpen.
 */
using System;
using System.IO;

internal sealed class ByteBufferStream : StreamBase, IDisposable
{
  private byte[] buffer;
  /// <summary>
  /// Absolute index where the stream data starts; it is nonzero only through the slice constructor.
  /// </summary>
  private int origin;
  private int position;
  /// <summary>
  /// Absolute end of the valid data, not a count; GetLength subtracts origin to get the count.
  /// </summary>
  private int length;
  /// <summary>
  /// Allocated size, also absolute; in the slice constructor it caps writes at origin + count.
  /// </summary>
  private int capacity;
  private bool expandable;
  private bool writable;
  private bool isOpen;
  private bool disposed;

  /// <summary>
  /// Starts empty with length and position zero; this is the only constructor that sets expandable.
  /// </summary>
  public ByteBufferStream(int capacity)
  {
    if (capacity < 0)
      throw new ArgumentOutOfRangeException();
    this.buffer = new byte[capacity];
    this.capacity = capacity;
    this.expandable = true;
    this.writable = true;
    this.origin = 0;
    this.isOpen = true;
  }

  /// <summary>
  /// Treats the whole array as existing data; expandable keeps its default of false, so writes
  /// cannot grow past the array's size.
  /// </summary>
  public ByteBufferStream(byte[] buffer, bool writable)
  {
    if (buffer == null)
      throw new ArgumentNullException();
    this.buffer = buffer;
    this.length = buffer.Length;
    this.capacity = buffer.Length;
    this.writable = writable;
    this.origin = 0;
    this.isOpen = true;
  }

  /// <summary>
  /// Exposes count bytes from origin. For example, origin 4 and count 10 set position 4 and length
  /// 14, which are reported as position 0 and length 10.
  /// </summary>
  public ByteBufferStream(byte[] buffer, int origin, int count, bool writable)
  {
    if (buffer == null)
      throw new ArgumentNullException();
    if (origin < 0)
      throw new ArgumentOutOfRangeException();
    if (count < 0)
      throw new ArgumentOutOfRangeException();
    if (buffer.Length - origin < count)
      throw new ArgumentException();
    this.buffer = buffer;
    this.position = this.origin = origin;
    this.length = this.capacity = origin + count;
    this.writable = writable;
    this.expandable = false;
    this.isOpen = true;
  }

  public override bool CanRead()
  {
    return this.isOpen;
  }

  public override bool CanSeek()
  {
    return this.isOpen;
  }

  public override bool CanWrite()
  {
    return this.writable;
  }

  /// <summary>
  /// Only flags change and the buffer is kept, so ToArray, which checks no flag, still returns the
  /// data afterwards.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (this.disposed)
      return;
    if (disposing)
    {
      this.isOpen = false;
      this.writable = false;
      this.expandable = false;
    }
    this.disposed = true;
  }

  /// <summary>
  /// Returns true only when a new array was allocated, which tells callers the area beyond length
  /// is already zero. Growth is at least 256 bytes and at least double: capacity 100 asking for 150
  /// gets 256, and capacity 300 asking for 301 gets 600.
  /// </summary>
  private bool EnsureCapacity(int value)
  {
    if (value < 0)
      throw new IOException();
    if (value <= this.capacity)
      return false;
    int value1 = value;
    if (value1 < 256)
      value1 = 256;
    if (value1 < this.capacity * 2)
      value1 = this.capacity * 2;
    this.SetCapacity(value1);
    return true;
  }

  public override void Flush()
  {
  }

  internal byte[] GetBuffer()
  {
    return this.buffer;
  }

  internal void GetPositionAndLength(out int start, out int end)
  {
    if (!this.isOpen)
      throw new Exception();
    start = this.origin;
    end = this.length;
  }

  internal int GetPosition()
  {
    if (!this.isOpen)
      throw new Exception();
    return this.position;
  }

  /// <summary>
  /// Skips up to n bytes and returns how many were skipped. With length 10 and position 7, n = 5
  /// advances 3, and a negative n advances 0.
  /// </summary>
  public int ConsumeBytes(int n)
  {
    if (!this.isOpen)
      throw new Exception();
    int available = this.length - this.position;
    if (available > n)
      available = n;
    if (available < 0)
      available = 0;
    this.position += available;
    return available;
  }

  public int GetCapacity()
  {
    if (!this.isOpen)
      throw new Exception();
    return this.capacity - this.origin;
  }

  /// <summary>
  /// Copies only the first length bytes from index zero, so the new array is zero beyond them; a
  /// capacity of zero drops the array.
  /// </summary>
  public void SetCapacity(int value)
  {
    if (!this.isOpen)
      throw new Exception();
    if (value == this.capacity)
      return;
    if (!this.expandable)
      throw new Exception();
    if (value < this.length)
      throw new ArgumentOutOfRangeException();
    if (value > 0)
    {
      byte[] numArray = new byte[value];
      if (this.length > 0)
        Buffer.BlockCopy(this.buffer, 0, numArray, 0, this.length);
      this.buffer = numArray;
    }
    else
      this.buffer = null;
    this.capacity = value;
  }

  public override long GetLength()
  {
    if (!this.isOpen)
      throw new Exception();
    return this.length - this.origin;
  }

  public override long GetPositionValue()
  {
    if (!this.isOpen)
      throw new Exception();
    return this.position - this.origin;
  }

  /// <summary>
  /// Nothing checks the new position against length, so a read there returns 0 or -1 and a write
  /// zero-fills the gap.
  /// </summary>
  public override void SetPosition(long value)
  {
    if (!this.isOpen)
      throw new Exception();
    if (value < 0L)
      throw new ArgumentOutOfRangeException();
    if (value > int.MaxValue)
      throw new ArgumentOutOfRangeException();
    this.position = this.origin + (int) value;
  }

  public override int Read(byte[] to, int offset, int count)
  {
    if (!this.isOpen)
      throw new Exception();
    if (to == null)
      throw new ArgumentNullException();
    if (offset < 0)
      throw new ArgumentOutOfRangeException();
    if (count < 0)
      throw new ArgumentOutOfRangeException();
    if (to.Length - offset < count)
      throw new ArgumentException();
    // Copies at most the remaining bytes, using a byte loop for up to 8 bytes and BlockCopy for
    // more.
    int available = this.length - this.position;
    if (available > count)
      available = count;
    if (available <= 0)
      return 0;
    if (available <= 8)
    {
      int index = available;
      while (--index >= 0)
        to[offset + index] = this.buffer[this.position + index];
    }
    else
      Buffer.BlockCopy(this.buffer, this.position, to, offset, available);
    this.position += available;
    return available;
  }

  public override int ReadByte()
  {
    if (!this.isOpen)
      throw new Exception();
    if (this.position >= this.length)
      return -1;
    return this.buffer[this.position++];
  }

  /// <summary>
  /// loc 0, 1 and 2 count from origin, the current position and the end, and any move before origin
  /// throws. The return value is absolute, so with origin 4, Seek(0, 0) returns 4.
  /// </summary>
  public override long Seek(long offset, int loc)
  {
    if (!this.isOpen)
      throw new Exception();
    if (offset > int.MaxValue)
      throw new ArgumentOutOfRangeException();
    switch (loc)
    {
      case 0:
        if (offset < 0L)
          throw new IOException();
        this.position = this.origin + (int) offset;
        break;
      case 1:
        if (offset + this.position < this.origin)
          throw new IOException();
        this.position += (int) offset;
        break;
      case 2:
        if (this.length + offset < this.origin)
          throw new IOException();
        this.position = this.length + (int) offset;
        break;
      default:
        throw new ArgumentException();
    }
    return this.position;
  }

  /// <summary>
  /// value is relative to origin. Growing without reallocation zeroes the new range, which may
  /// still hold bytes from an earlier truncation, and position is pulled back if it lies past the
  /// new end.
  /// </summary>
  public override void SetLength(long value)
  {
    if (!this.writable)
      throw new Exception();
    if (value > int.MaxValue)
      throw new ArgumentOutOfRangeException();
    if (value < 0L || value > int.MaxValue - this.origin)
      throw new ArgumentOutOfRangeException();
    int num = this.origin + (int) value;
    if (!this.EnsureCapacity(num) && num > this.length)
      Array.Clear(this.buffer, this.length, num - this.length);
    this.length = num;
    if (this.position <= num)
      return;
    this.position = num;
  }

  public byte[] ToArray()
  {
    byte[] numArray = new byte[this.length - this.origin];
    Buffer.BlockCopy(this.buffer, this.origin, numArray, 0, this.length - this.origin);
    return numArray;
  }

  public override void Write(byte[] from, int offset, int count)
  {
    if (!this.isOpen)
      throw new Exception();
    if (!this.writable)
      throw new Exception();
    if (from == null)
      throw new ArgumentNullException();
    if (offset < 0)
      throw new ArgumentOutOfRangeException();
    if (count < 0)
      throw new ArgumentOutOfRangeException();
    if (from.Length - offset < count)
      throw new ArgumentException();
    int end = this.position + count;
    if (end < 0)
      throw new IOException();
    // When position lies past length, the bytes from length to end are cleared unless
    // EnsureCapacity reallocated; the copy below then overwrites the written part.
    if (end > this.length)
    {
      bool flag = this.position > this.length;
      if (end > this.capacity && this.EnsureCapacity(end))
        flag = false;
      if (flag)
        Array.Clear(this.buffer, this.length, end - this.length);
      this.length = end;
    }
    if (count <= 8)
    {
      int index = count;
      while (--index >= 0)
        this.buffer[this.position + index] = from[offset + index];
    }
    else
      Buffer.BlockCopy(from, offset, this.buffer, this.position, count);
    this.position = end;
  }

  public override void WriteByte(byte value)
  {
    if (!this.isOpen)
      throw new Exception();
    if (!this.writable)
      throw new Exception();
    // Applies the same gap handling as Write, for a single byte.
    if (this.position >= this.length)
    {
      int end = this.position + 1;
      bool flag = this.position > this.length;
      if (end >= this.capacity && this.EnsureCapacity(end))
        flag = false;
      if (flag)
        Array.Clear(this.buffer, this.length, this.position - this.length);
      this.length = end;
    }
    this.buffer[this.position++] = value;
  }

  public void WriteTo(Stream str)
  {
    if (!this.isOpen)
      throw new Exception();
    if (str == null)
      throw new ArgumentNullException();
    str.Write(this.buffer, this.origin, this.length - this.origin);
  }

  /// <summary>
  /// Advances position before checking, and on overrun clamps it to length and throws. Bytes b0 b1
  /// b2 b3 combine as b0 | b1&lt;&lt;16 | b3&lt;&lt;8 | b2&lt;&lt;24, so 01 02 03 04 yields
  /// 0x03020401.
  /// </summary>
  internal int ReadInt32()
  {
    if (!this.isOpen)
      throw new Exception();
    this.position += 4;
    int num1 = this.position;
    if (num1 > this.length)
    {
      this.position = this.length;
      throw new Exception();
    }
    int num2 = this.buffer[num1 - 4] | this.buffer[num1 - 3] << 16 | this.buffer[num1 - 1] << 8 | this.buffer[num1 - 2] << 24;
    return num2;
  }
}
