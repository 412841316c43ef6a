using System;
using System.Security.Cryptography;

/// <summary>
/// Derives key bytes from a password and a salt by iterated HMAC blocks
/// </summary>
internal sealed class ManagedDeriveBytes : DeriveBytes
{
    /// <summary>
    /// The password used as HMAC key
    /// </summary>
    private byte[] password;

    /// <summary>
    /// The salt
    /// </summary>
    private byte[] salt;

    /// <summary>
    /// The number of iterations per block
    /// </summary>
    private int iterations;

    /// <summary>
    /// Buffer for one HMAC result
    /// </summary>
    private readonly byte[] block;

    /// <summary>
    /// The HMAC used for all blocks
    /// </summary>
    private readonly HmacContext hmac = new HmacContext();

    /// <summary>
    /// The Constructor of the class
    /// </summary>
    /// <param name="password"></param>
    /// <param name="salt"></param>
    /// <param name="iterations"></param>
    public ManagedDeriveBytes(byte[] password, byte[] salt, int iterations)
    {
        if (password == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-467465109));
        if (salt == null)
            throw new ArgumentNullException(ResourceStrings.Lookup(-467465114));
        if (iterations < 1)
            throw new ArgumentException(ResourceStrings.Lookup(-467465091));
        // Copies keep later changes to the caller's arrays from altering the derived bytes.
        this.password = (byte[])password.Clone();
        this.salt = (byte[])salt.Clone();
        this.iterations = iterations;
        // The hash size fixes both this buffer and the length of each output block.
        block = new byte[hmac.GetHashSize()];
    }

    /// <summary>
    /// Computes one block of the key and writes it to the output
    /// </summary>
    /// <param name="salt"></param>
    /// <param name="iterations"></param>
    /// <param name="counter"></param>
    /// <param name="output"></param>
    /// <param name="offset"></param>
    private void ComputeBlock(byte[] salt, int iterations, byte[] counter, byte[] output, int offset)
    {
        if (salt != null)
            hmac.Append(salt, 0, salt.Length);
        hmac.Append(counter, 0, counter.Length);
        // The first result, HMAC of salt then counter, seeds the output; each later round hashes
        // the previous result and XORs it in.
        hmac.Finish(block, 0);
        Buffer.BlockCopy(block, 0, output, offset, block.Length);
        for (int iteration = 1; iteration < iterations; iteration++)
        {
            hmac.Append(block, 0, block.Length);
            hmac.Finish(block, 0);
            for (int index = 0; index < block.Length; index++)
                output[offset + index] ^= block[index];
        }
    }

    /// <summary>
    /// Returns the requested number of key bytes
    /// </summary>
    /// <param name="cb"></param>
    /// <returns></returns>
    public override byte[] GetBytes(int cb)
    {
        int hashSize = hmac.GetHashSize();
        // Ceiling division: cb 40 with a 32-byte hash needs 2 blocks, 64 bytes, truncated to 40;
        // cb 0 gives an empty array.
        int blockCount = (cb + hashSize - 1) / hashSize;
        byte[] counter = new byte[4];
        byte[] result = new byte[blockCount * hashSize];
        int offset = 0;
        // The counter restarts at 1 on every call, so repeated calls return the same leading
        // bytes.
        hmac.Initialize(password);
        // The counter is 4 bytes big-endian; the empty loop carries, e.g. 00 00 00 FF becomes 00
        // 00 01 00.
        for (int blockIndex = 1; blockIndex <= blockCount; blockIndex++)
        {
            /// Increment the big-endian block counter
            for (int index = 3; ++counter[index] == 0; index--)
            {
            }
            ComputeBlock(salt, iterations, counter, result, offset);
            offset += hashSize;
        }
        if (cb < result.Length)
        {
            byte[] truncated = new byte[cb];
            Buffer.BlockCopy(result, 0, truncated, 0, cb);
            result = truncated;
        }
        return result;
    }

    public override void Reset()
    {
        throw new NotSupportedException();
    }
}
