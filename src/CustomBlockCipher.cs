/*
 * Implements a 32-bit block cipher with an 80-bit key as a SymmetricAlgorithm that runs only in
 * ECB mode without padding. Encryptor and decryptor are the same transform with a direction flag.
 * Each 4-byte block goes through 24 keyed rounds built on Shuffle, and decryption replays the
 * round numbers in reverse. The IV is ignored and keys cannot be generated, so callers must supply
 * a 10-byte key.
 */
using System;

internal sealed class CustomBlockCipher : System.Security.Cryptography.SymmetricAlgorithm
{
    private static byte[] sbox;

    public CustomBlockCipher()
    {
        // Sizes are in bits: the only legal block size is 32 and the only legal key size is 80,
        // matching the 4-byte blocks and the mod-10 key indexing.
        this.LegalBlockSizesValue = new System.Security.Cryptography.KeySizes[] { new System.Security.Cryptography.KeySizes(8 * 4, 8 * 4, 0) };
        this.LegalKeySizesValue = new System.Security.Cryptography.KeySizes[] { new System.Security.Cryptography.KeySizes(8 * 10, 8 * 10, 0) };
        this.BlockSizeValue = 8 * 4;
        this.KeySizeValue = 8 * 10;
        this.ModeValue = System.Security.Cryptography.CipherMode.ECB;
        this.PaddingValue = System.Security.Cryptography.PaddingMode.None;
    }

    public override System.Security.Cryptography.ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
    {
        return new CipherTransform(key, false);
    }

    public override System.Security.Cryptography.ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
    {
        return new CipherTransform(key, true);
    }

    public override void GenerateIV()
    {
        throw new NotSupportedException();
    }

    public override void GenerateKey()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// This is the keyed 16-bit round function: four S-box lookups, each mixing in one key byte.
    /// Round r uses key bytes 4r to 4r+3 wrapped mod 10, so r = 3 uses bytes 2, 3, 4 and 5.
    /// </summary>
    private static ushort Shuffle(byte[] k, int r, ushort a)
    {
        var a0 = (byte)(a >> 8);
        var a1 = (byte)a;
        var b0 = (sbox[a1 ^ k[(4 * r)     % 10]] ^ a0);
        var b1 = (sbox[b0 ^ k[(4 * r + 1) % 10]] ^ a1);
        var b2 = (sbox[b1 ^ k[(4 * r + 2) % 10]] ^ b0);
        var b3 = (sbox[b2 ^ k[(4 * r + 3) % 10]] ^ b1);
        return (ushort)((b2 << 8) + b3);
    }

    private static void RunBlock(byte[] k, byte[] input, int iPos, byte[] output, int oPos, bool forward)
    {
        int inc, start;

        if (forward)
        {
            inc = 1;
            start = 0;
        }
        else
        {
            inc = -1;
            start = 23;
        }

        // The block is split into two big-endian 16-bit halves. Each loop pass runs two rounds,
        // giving rounds 0 to 23 forward or 23 down to 0 backward, and the round number is also
        // XORed into each round output.
        ushort a = (ushort)((input[iPos] << 8) + input[iPos + 1]);
        ushort b = (ushort)((input[iPos + 2] << 8) + input[iPos + 3]);

        for (int j = 0; j < 12; j++)
        {
            b ^= (ushort)(Shuffle(k, start, a) ^ start); start += inc;
            a ^= (ushort)(Shuffle(k, start, b) ^ start); start += inc;
        }

        // The halves are written back swapped, b before a, which lets decryption feed the output
        // straight back through the same loop.
        output[oPos] = (byte)(b >> 8);
        output[oPos + 1] = (byte)b;
        output[oPos + 2] = (byte)(a >> 8);
        output[oPos + 3] = (byte)a;
    }

    private sealed class CipherTransform : System.Security.Cryptography.ICryptoTransform, IDisposable
    {
        private byte[] key;
        private bool forward;

        public CipherTransform(byte[] key, bool forward)
        {
            this.key = key;
            this.forward = forward;
        }

        public int InputBlockSize
        {
            get
            {
                return 4;
            }
        }

        public int OutputBlockSize
        {
            get
            {
                return 4;
            }
        }

        public bool CanTransformMultipleBlocks
        {
            get
            {
                return true;
            }
        }

        public bool CanReuseTransform
        {
            get
            {
                return true;
            }
        }

        public void Dispose()
        {
        }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            // Input must be whole 4-byte blocks, since there is no padding; any remainder throws.
            if (inputCount % 4 != 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            for (int i = 0; i < inputCount; i += 4)
            {
                RunBlock(this.key, inputBuffer, inputOffset + i, outputBuffer, outputOffset + i, this.forward);
            }

            return inputCount;
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            // Returns a new array of the input length, which is empty when inputCount is 0.
            var output = new byte[inputCount];
            this.TransformBlock(inputBuffer, inputOffset, inputCount, output, 0);
            return output;
        }
    }
}
