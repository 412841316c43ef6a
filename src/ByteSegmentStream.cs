/*
 * Holds another ByteSequence together with its own copy of a byte range taken from a caller's
 * buffer, so later writes to that buffer don't reach it.
 */
using System;

internal sealed class ByteSegmentStream : ByteSequence
{
	private readonly ByteSequence innerStream;

	private readonly byte[] segment;

	public ByteSegmentStream(ByteSequence innerStream, byte[] buffer, int offset, int count)
	{
		if (innerStream == null)
		{
			throw new ArgumentNullException(ResourceStrings.Lookup(-467464722));
		}
		if (buffer == null)
		{
			throw new ArgumentNullException(ResourceStrings.Lookup(-467437337));
		}
		this.innerStream = innerStream;
		segment = new byte[count];
		// An offset or count outside the buffer makes this copy throw.
		Array.Copy(buffer, offset, segment, 0, count);
	}

	public byte[] GetSegmentBytes()
	{
		// Hands out a clone so callers can't change the stored segment.
		return (byte[])segment.Clone();
	}

	public ByteSequence GetInnerStream()
	{
		return innerStream;
	}
}
