/*
 * Wraps a block transform and, for each block, runs it and then strips a header from the output:
 * the first output byte must be 2, and a zero byte at index 9 or later marks where the payload
 * starts. Read does the work behind TransformBlock, using FindLastZeroByte to locate that
 * separator, and copies the bytes after it into the caller's buffer. The reported output block
 * size is the transform's output size minus 10, the smallest header a valid block can carry.
 */
using System;

internal sealed class ChunkReader : IBlockCipher, IDisposable
{
    private FallbackTransform _algorithm;
    private byte[] _ciphertext;
    private readonly int _inputBlockSize;
    private readonly int _outputBlockSize;

    public ChunkReader(FallbackTransform algorithm)
    {
        if (algorithm == null)
        {
            throw new ArgumentNullException();
        }

        if (algorithm.IsInclusive())
        {
            throw new NotSupportedException();
        }

        _algorithm = algorithm;
        // Scratch buffer sized to one transformed block; every Read reuses it, so each call
        // overwrites the previous block's bytes.
        _ciphertext = new byte[algorithm.GetOutputBlockSize()];
        _inputBlockSize = ComputeInputBlockSize();
        _outputBlockSize = ComputeOutputBlockSize();
    }

    private int ComputeInputBlockSize()
    {
        return _algorithm.GetInputBlockSize();
    }

    private int ComputeOutputBlockSize()
    {
        return _algorithm.GetOutputBlockSize() - 10;
    }

    public int GetInputBlockSize()
    {
        return _inputBlockSize;
    }

    public int GetOutputBlockSize()
    {
        return _outputBlockSize;
    }

    public int TransformBlock(byte[] source, int startIndex, int length, byte[] destination, int destinationIndex)
    {
        return Read(source, startIndex, length, destination, destinationIndex);
    }

    private int Read(byte[] source, int startIndex, int length, byte[] destination, int destinationIndex)
    {
        int offsetLast = _algorithm.GetOutputBlockSize();
        byte[] block = _ciphertext;
        _algorithm.TransformBlock(source, startIndex, length, block, 0);

        byte btLast = block[0];
        bool fBadType = btLast != 2;

        // Example: with a 128-byte block whose byte 0 is 2 and whose first zero after it is at
        // index 20, the padding is 21 bytes and 107 payload bytes are copied; if there is no zero,
        // -1 + 1 gives 0 and the check below throws.
        int cbLeadingPadding = FindLastZeroByte(btLast, block, 0, offsetLast) + 1;
        // Rejects a type byte other than 2, or a separator found before index 9.
        if (fBadType || cbLeadingPadding < 10)
        {
            throw new InvalidOperationException("Invalid network packet.");
        }

        int trailingBytes = offsetLast - cbLeadingPadding;
        Buffer.BlockCopy(block, cbLeadingPadding, destination, destinationIndex, trailingBytes);
        return trailingBytes;
    }

    private static int FindLastZeroByte(byte btLast, byte[] rgbEncryptedData, int cbStartIndex, int cbUsableEncryptedData)
    {
        // Scans from the byte after the start and returns the first zero found, not the last, or
        // -1 if the range holds none.
        for (int cbIndex = cbStartIndex + 1; cbIndex != cbStartIndex + cbUsableEncryptedData; cbIndex++)
        {
            if (rgbEncryptedData[cbIndex] == 0x00)
            {
                return cbIndex;
            }
        }

        return -1;
    }

    public void Dispose()
    {
        // The reader owns the transform: it disposes it once and nulls it, so a second Dispose
        // does nothing.
        if (_algorithm != null)
        {
            _algorithm.Dispose();
            _algorithm = null;
        }
    }
}
