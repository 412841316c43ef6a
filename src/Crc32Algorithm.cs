/*
 * Computes a table-driven CRC-32 as a HashAlgorithm and returns the 32-bit result as four
 * big-endian bytes or, through GetChecksum, as a uint.
 */
using System.Security.Cryptography;

internal sealed class Crc32Algorithm : HashAlgorithm
{
    private static readonly uint[] Table;
    private uint _crc;

    /// <summary>
    /// Precomputes eight shift-and-XOR steps for every byte value, so HashCore needs only one
    /// lookup per input byte.
    /// </summary>
    static Crc32Algorithm()
    {
        Table = new uint[256];
        for (uint i = 0; i < 256; i++)
        {
            uint entry = i;
            for (int bit = 0; bit < 8; bit++)
            {
                entry = (entry & 1) != 0 ? (entry >> 1) ^ 0xEDB88320u : entry >> 1;
            }
            Table[i] = entry;
        }
    }

    public override void Initialize()
    {
        _crc = 0u;
    }

    protected override void HashCore(byte[] array, int ibStart, int cbSize)
    {
        // The state is kept uninverted between calls, so input may arrive in several chunks. After
        // Initialize, the first inversion gives the all-ones start.
        _crc ^= uint.MaxValue;
        while (--cbSize >= 0)
        {
            _crc = Table[(_crc ^ array[ibStart++]) & 0xFF] ^ (_crc >> 8);
        }
        _crc ^= uint.MaxValue;
    }

    protected override byte[] HashFinal()
    {
        HashValue = new byte[] { (byte)(_crc >> 24), (byte)(_crc >> 16), (byte)(_crc >> 8), (byte)_crc };
        return HashValue;
    }

    /// <summary>
    /// Reads HashValue, so this is only valid after HashFinal has run.
    /// </summary>
    public uint GetChecksum()
    {
        return (uint)(HashValue[0] << 24 | HashValue[1] << 16 | HashValue[2] << 8 | HashValue[3]);
    }

    public override int HashSize => 32;
}
