/*
 * Wraps a block transform in cipher block chaining. Each plaintext block is XORed with the
 * feedback before the inner transform runs, and each ciphertext block becomes the next feedback.
 * Initialize sets the IV and Reset copies it into the feedback, so blocks must then be fed in
 * order.
 */
using System;

/// <summary>
/// Chains every block with the previous one around an inner block transform
/// </summary>
internal sealed class FeedbackCipherTransform : ICipherTransform
{
    private byte[] _iv;
    private byte[] _feedback;
    private byte[] _nextFeedback;
    private int _blockSize;
    private ICipherTransform _cipher;
    private bool _encrypting;

    public FeedbackCipherTransform(ICipherTransform cipher)
    {
        this._cipher = cipher;
        this._blockSize = cipher.GetBlockSize();
        this._iv = new byte[this._blockSize];
        this._feedback = new byte[this._blockSize];
        this._nextFeedback = new byte[this._blockSize];
    }

    /// <summary>
    /// Gets the wrapped transform
    /// </summary>
    public ICipherTransform GetInnerTransform()
    {
        return this._cipher;
    }

    public void Initialize(bool encrypting, ByteSequence parameters)
    {
        this._encrypting = encrypting;

        // When the parameters are a segment, its bytes become the IV and its inner stream goes to
        // the wrapped transform; otherwise the IV held from before stays in use.
        var segment = parameters as ByteSegmentStream;
        if (segment != null)
        {
            byte[] iv = segment.GetSegmentBytes();

            if (iv.Length != this._blockSize)
            {
                throw new ArgumentException(ResourceStrings.Lookup(-467436560));
            }

            Array.Copy(iv, 0, this._iv, 0, iv.Length);
            parameters = segment.GetInnerStream();
        }

        // The new IV is copied into the feedback before the inner transform is initialized, so
        // chaining starts afresh.
        Reset();
        this._cipher.Initialize(this._encrypting, parameters);
    }

    public string GetAlgorithmName()
    {
        return this._cipher.GetAlgorithmName() + ResourceStrings.Lookup(-467436618);
    }

    public bool IsReusable()
    {
        return false;
    }

    public int GetBlockSize()
    {
        return this._cipher.GetBlockSize();
    }

    public int TransformBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        if (this._encrypting)
        {
            return EncryptBlock(input, inputOffset, output, outputOffset);
        }

        return DecryptBlock(input, inputOffset, output, outputOffset);
    }

    public void Reset()
    {
        Array.Copy(this._iv, 0, this._feedback, 0, this._iv.Length);
        Array.Clear(this._nextFeedback, 0, this._nextFeedback.Length);
        this._cipher.Reset();
    }

    private int EncryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        // A whole block must fit from inputOffset: with a block size of 8 and an offset of 10, the
        // input must be at least 18 bytes long.
        if (inputOffset + this._blockSize > input.Length)
        {
            throw new InputLengthException(ResourceStrings.Lookup(-467437003));
        }

        for (int i = 0; i < this._blockSize; i++)
        {
            // The feedback buffer itself receives the XORed block, so the previous feedback is
            // overwritten before encryption.
            this._feedback[i] ^= input[inputOffset + i];
        }

        int length = this._cipher.TransformBlock(this._feedback, 0, output, outputOffset);

        // The ciphertext just written becomes the feedback for the next block.
        Array.Copy(output, outputOffset, this._feedback, 0, this._feedback.Length);

        return length;
    }

    private int DecryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        if (inputOffset + this._blockSize > input.Length)
        {
            throw new InputLengthException(ResourceStrings.Lookup(-467437003));
        }

        // The ciphertext is saved before the inner transform writes, so it survives even when
        // input and output are the same array.
        Array.Copy(input, inputOffset, this._nextFeedback, 0, this._blockSize);

        int length = this._cipher.TransformBlock(input, inputOffset, output, outputOffset);

        for (int i = 0; i < this._blockSize; i++)
        {
            output[outputOffset + i] ^= this._feedback[i];
        }

        // Swapping the buffers makes this ciphertext the feedback and keeps the old array as
        // scratch for the next block, without allocating.
        byte[] previous = this._feedback;
        this._feedback = this._nextFeedback;
        this._nextFeedback = previous;

        return length;
    }
}
