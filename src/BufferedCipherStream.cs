/*
 * Feeds input of any length to a block cipher by collecting bytes in a one-block buffer and
 * transforming each block as soon as it is full. ProcessBytes and ProcessBytesInto produce output
 * only in whole blocks and keep any remainder in buffer and bufferedCount across calls. DoFinal
 * and DoFinalInto flush the remainder and then Reset, which zeroes the buffer and resets the
 * cipher. Initialize must run before processing, and it resets first so bytes left from earlier
 * use do not carry over.
 */
using System;

internal class BufferedCipherStream
    : BufferedCipher
{
    internal byte[] buffer;
    internal int bufferedCount;
    internal bool encrypting;
    internal ICipherTransform cipher;

    public BufferedCipherStream(
        ICipherTransform cipher)
    {
        if (cipher == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-467435810));

        this.cipher = cipher;
        // The buffer holds exactly one block, so between calls bufferedCount stays between 0 and
        // the block size minus one.
        this.buffer = new byte[cipher.GetBlockSize()];
        this.bufferedCount = 0;
    }

    public override string GetAlgorithmName()
    {
        return this.cipher.GetAlgorithmName();
    }

    public override void Initialize(
        bool forEncryption,
        ByteSequence parameters)
    {
        this.encrypting = forEncryption;

        this.Reset();

        this.cipher.Initialize(forEncryption, parameters);
    }

    public override int GetBlockSize()
    {
        return this.cipher.GetBlockSize();
    }

    public override int GetUpdateOutputSize(
        int length)
    {
        // Counts the whole blocks that buffered plus new bytes make: with 16-byte blocks, 10
        // buffered and 30 new bytes give 40 / 16 = 2 blocks, so 32 bytes.
        int numBlocks = (length + this.bufferedCount) / this.buffer.Length;
        return numBlocks * this.buffer.Length;
    }

    public override int GetOutputSize(
        int length)
    {
        // An upper bound for finishing: all buffered and new bytes, with no padding added.
        return length + this.bufferedCount;
    }

    public override byte[] ProcessBytes(byte[] input, int inOff, int length)
    {
        if (input == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-467435797));

        // A zero or negative length returns null rather than an empty array.
        if (length < 1)
            return null;

        int outLength = this.GetUpdateOutputSize(length);
        // When no block will complete, output stays null; ProcessBytesInto checks the output only
        // when outLength > 0 and then writes nothing.
        byte[] rv = outLength > 0
            ? new byte[outLength]
            : null;

        int resultLen = this.ProcessBytesInto(input, inOff, length, rv, 0);

        if (outLength > 0)
        {
            if (resultLen < outLength)
            {
                byte[] tmp = new byte[resultLen];
                Array.Copy(rv, 0, tmp, 0, resultLen);
                rv = tmp;
            }
        }

        return rv;
    }

    public override int ProcessBytesInto(
        byte[] input,
        int inOff,
        int length,
        byte[] output,
        int outOff)
    {
        if (length < 1)
        {
            if (length < 0)
                throw new ArgumentException(ResourceStrings.Lookup(-467436723));
            return 0;
        }

        int blockSize = this.GetBlockSize();
        int outLength = this.GetUpdateOutputSize(length);

        if (outLength > 0)
        {
            if (outOff + outLength > output.Length)
                throw new DataLengthException(ResourceStrings.Lookup(-467436586));
        }

        int resultLen = 0;
        // gapLen is the room left in the buffer; input longer than that completes the buffered
        // block first.
        int gapLen = this.buffer.Length - this.bufferedCount;

        // With 10 bytes buffered and 30 new: 6 fill the buffer and give 16 bytes of output, one
        // whole block goes straight from input for 32, and the last 8 are buffered.
        if (length > gapLen)
        {
            Array.Copy(input, inOff, this.buffer, this.bufferedCount, gapLen);

            resultLen += this.cipher.TransformBlock(this.buffer, 0, output, outOff);

            this.bufferedCount = 0;
            length -= gapLen;
            inOff += gapLen;

            // The test is strictly greater, so an exact final block is copied into the buffer and
            // transformed by the check below instead of here.
            while (length > this.buffer.Length)
            {
                resultLen += this.cipher.TransformBlock(input, inOff, output, outOff + resultLen);

                length -= blockSize;
                inOff += blockSize;
            }
        }

        Array.Copy(input, inOff, this.buffer, this.bufferedCount, length);

        this.bufferedCount += length;

        // A full buffer is transformed at once, so the buffer never stays full after a call.
        if (this.bufferedCount == this.buffer.Length)
        {
            resultLen += this.cipher.TransformBlock(this.buffer, 0, output, outOff + resultLen);
            this.bufferedCount = 0;
        }

        return resultLen;
    }

    public override byte[] DoFinal()
    {
        byte[] rv = BufferedCipher.EmptyBuffer;
        // With no new input this is just bufferedCount.
        int outLength = this.GetOutputSize(0);

        if (outLength > 0)
        {
            rv = new byte[outLength];

            int resultLen = this.DoFinalInto(rv, 0);
            if (resultLen < rv.Length)
            {
                byte[] tmp = new byte[resultLen];
                Array.Copy(rv, 0, tmp, 0, resultLen);
                rv = tmp;
            }
        }
        else
        {
            this.Reset();
        }

        return rv;
    }

    public override byte[] DoFinal(
        byte[] input,
        int inOff,
        int length)
    {
        if (input == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-467435802));

        int outLength = this.GetOutputSize(length);

        byte[] rv = BufferedCipher.EmptyBuffer;
        if (outLength > 0)
        {
            rv = new byte[outLength];

            // The buffered remainder is appended after the whole blocks, and rv is trimmed if
            // fewer bytes were written than the bound.
            int resultLen = length > 0 ? this.ProcessBytesInto(input, inOff, length, rv, 0) : 0;

            resultLen += this.DoFinalInto(rv, resultLen);

            if (resultLen < rv.Length)
            {
                byte[] tmp = new byte[resultLen];
                Array.Copy(rv, 0, tmp, 0, resultLen);
                rv = tmp;
            }
        }
        else
        {
            this.Reset();
        }

        return rv;
    }

    public override int DoFinalInto(
        byte[] output,
        int outOff)
    {
        try
        {
            if (this.bufferedCount != 0)
            {
                // A leftover partial block can only be finished by a cipher whose IsReusable
                // returns true; AesBlockCipher returns false, so input that does not fill whole
                // blocks throws here.
                if (!this.cipher.IsReusable())
                    throw new DataLengthException(ResourceStrings.Lookup(-467435779));

                if (outOff + this.bufferedCount > output.Length)
                    throw new DataLengthException(ResourceStrings.Lookup(-467435885));

                // Transforms the whole buffer in place and copies out only the bufferedCount valid
                // bytes.
                this.cipher.TransformBlock(this.buffer, 0, this.buffer, 0);
                Array.Copy(this.buffer, 0, output, outOff, this.bufferedCount);
            }
            return this.bufferedCount;
        }
        finally
        {
            // Runs on success and on exceptions alike, so even a failed finish leaves the stream
            // empty for the next message.
            this.Reset();
        }
    }

    public override void Reset()
    {
        // Zeroing the buffer removes earlier data before the next use.
        Array.Clear(this.buffer, 0, this.buffer.Length);

        this.bufferedCount = 0;
        this.cipher.Reset();
    }
}
