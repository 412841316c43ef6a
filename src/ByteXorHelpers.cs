/// <summary>
/// XORs an integer's bytes, lowest first, into a byte array at an offset, in place.
/// </summary>
internal static class ByteXorHelpers
{
	public static void XorInt32(byte[] buffer, int offset, int value)
	{
		for (int i = 0; i < 4; i++)
		{
			buffer[offset++] ^= (byte)(value >> i * 8);
		}
	}

	public static void XorInt32Bounded(byte[] buffer, int offset, int value)
	{
		for (int i = 0; i < 4; i++)
		{
			// Stops at the array end, so a value near the end is only partly applied.
			if (offset >= buffer.Length)
			{
				return;
			}

			buffer[offset++] ^= (byte)(value >> i * 8);
		}
	}

	public static void XorInt64(byte[] buffer, int offset, long value)
	{
		for (int i = 0; i < 8; i++)
		{
			buffer[offset++] ^= (byte)(value >> i * 8);
		}
	}
}
