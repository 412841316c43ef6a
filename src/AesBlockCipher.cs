/*
 * Encrypts or decrypts single 16-byte blocks with AES, using 32-bit table lookups. Initialize
 * expands a 16-, 24- or 32-byte key into a round-key array and sets the round count. For
 * decryption, the middle round keys are passed through InverseMixColumn so that the table-driven
 * inverse rounds can add them directly. TransformBlock unpacks the block into four state words,
 * runs EncryptBlock or DecryptBlock against that array, and packs the words back. The state words
 * are instance fields, so one instance must not transform two blocks at the same time.
 */
using System;
using System.Text;

/**
* an implementation of the AES (Rijndael), from FIPS-197.
*/
internal sealed class AesBlockCipher
    : ICipherTransform
{
    private static readonly byte[] sBox;
    private static readonly byte[] inverseSBox;
    private static readonly byte[] roundConstants;
    /// <summary>
    /// Indexed by one state byte; the other three byte positions of a round reuse the same entry,
    /// rotated by 8, 16 or 24 bits through Shift.
    /// </summary>
    private static readonly uint[] encryptionTable;
    private static readonly uint[] decryptionTable;

    /// <summary>
    /// Set by GenerateWorkingKey to the key word count plus six, giving 10, 12 or 14; the encrypt
    /// and decrypt loops step two rounds at a time and rely on this count being even.
    /// </summary>
    private int rounds;
    /// <summary>
    /// Holds rounds + 1 rows of four words, one row per round key; it stays null until Initialize
    /// runs, which TransformBlock checks.
    /// </summary>
    private uint[,] workingKey;

    /// <summary>
    /// The block being transformed, held as four column words; UnpackBlock fills them and PackBlock
    /// writes them out.
    /// </summary>
    private uint state0;
    private uint state1;
    private uint state2;
    private uint state3;

    /// <summary>
    /// Selects EncryptBlock or DecryptBlock and must match the direction the working key was built
    /// for, because decryption keys are transformed.
    /// </summary>
    private bool forEncryption;

    /// <summary>
    /// Rotates right by shift bits; it is only called with 8, 16 and 24.
    /// </summary>
    private uint Shift(uint value, int shift)
    {
        return (uint)((value >> shift) | (value << (32 - shift)));
    }

    /// <summary>
    /// Multiplies each of the four bytes by x in GF(2^8) at once: each byte shifts left within its
    /// own lane, and lanes whose top bit was set get 0x1b folded back in. For example, byte 0x57
    /// becomes 0xae and byte 0x80 becomes 0x1b.
    /// </summary>
    private uint MultiplyByX(uint value)
    {
        return ((value & 0x7f7f7f7fU) << 1) ^ (((value & 0x80808080U) >> 7) * 0x1bU);
    }

    /// <summary>
    /// Builds the multiples of the column by repeated doubling: f2, f4 and f8 are 2x, 4x and 8x,
    /// and f9 is 8x xor 1x.
    /// </summary>
    private uint InverseMixColumn(uint value)
    {
        uint f2 = MultiplyByX(value);
        uint f4 = MultiplyByX(f2);
        uint f8 = MultiplyByX(f4);
        uint f9 = (value ^ f8);

        // The 14x term (2^4^8) stays in place, while 11x (2^9), 13x (4^9) and 9x are rotated by 8,
        // 16 and 24 bits, so each byte receives one row of the inverse MixColumns matrix.
        return (f2 ^ f4 ^ f8) ^ Shift(f2 ^ f9, 8) ^ Shift(f4 ^ f9, 16) ^ Shift(f9, 24);
    }

    /// <summary>
    /// Substitutes each of the four bytes through sBox on its own, keeping each byte in its
    /// position.
    /// </summary>
    private uint SubWord(uint value)
    {
        return (uint)(sBox[(byte)(value & 0xff)]
                    | sBox[(byte)(value >> 8 & 0xff)] << 8
                    | sBox[(byte)(value >> 16 & 0xff)] << 16
                    | sBox[(byte)(value >> 24 & 0xff)] << 24);
    }

    /// <summary>
    /// Builds the key schedule and, as a side effect, sets rounds, which the block methods read
    /// later.
    /// </summary>
    private uint[,] GenerateWorkingKey(
        byte[] key,
        bool forEncryption)
    {
        // Integer division gives the key length in whole 32-bit words; 16, 24 and 32 bytes give 4,
        // 6 and 8.
        int keyWords = key.Length / 4;

        if (!(keyWords == 4 || keyWords == 6 || keyWords == 8))
            throw new ArgumentException(ResourceStrings.Lookup(-467436875));

        // A 16-byte key gives 10 rounds and 11 rows, that is 44 schedule words; a 32-byte key
        // gives 14 rounds and 60 words.
        rounds = keyWords + 6;
        uint[,] w = new uint[rounds + 1, 4];

        {
            int index = 0;
            for (int t = 0; t < key.Length; t += 4)
            {
                // Word index maps to row index >> 2 and column index & 3, so the key words fill
                // the first rows directly.
                w[index >> 2, index & 3] = Pack.ReadUInt32(key, t);
                index++;
            }
        }
        // limit equals (rounds + 1) * 4, the total word count, because + binds tighter than <<.
        for (int i = keyWords, limit = rounds + 1 << 2; i < limit; i++)
        {
            uint temp = w[(i - 1) >> 2, (i - 1) & 3];

            // At the start of each key-length stride the previous word is rotated by one byte,
            // substituted and xored with the next round constant; for a 16-byte key, i = 4, 8,
            // ..., 40 use roundConstants[0] through [9].
            if (i % keyWords == 0)
            {
                temp = SubWord(Shift(temp, 8)) ^ roundConstants[i / keyWords - 1];
            }
            else if (keyWords > 6 && i % keyWords == 4)
            {
                // Only 32-byte keys substitute the word halfway through each eight-word stride, at
                // i = 12, 20, ..., 52.
                temp = SubWord(temp);
            }

            // Each new word is the word keyWords places back xored with temp, so in a 16-byte
            // schedule word 4 is word 0 xored with the transformed word 3.
            w[i >> 2, i & 3] = w[(i - keyWords) >> 2, (i - keyWords) & 3] ^ temp;
        }

        // Decryption uses the equivalent inverse cipher: rows 1 to rounds - 1 get InverseMixColumn
        // so DecryptBlock can xor them after its lookups, which already include inverse
        // MixColumns. Rows 0 and rounds stay unchanged because the first and last steps have no
        // MixColumns.
        if (!forEncryption)
        {
            for (int i = 1; i < rounds; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    w[i, j] = InverseMixColumn(w[i, j]);
                }
            }
        }

        return w;
    }

    public void Initialize(
        bool forEncryption,
        ByteSequence parameters)
    {
        // Only a ByteBuffer carries the raw key; any other parameter type throws, with its type
        // name appended to the message.
        ByteBuffer keyParameter = parameters as ByteBuffer;
        if (keyParameter == null)
            throw new ArgumentException(ResourceStrings.Lookup(-467436948) + parameters.GetType().Name);

        // The schedule is built for the requested direction, so changing direction needs another
        // Initialize call.
        workingKey = GenerateWorkingKey(keyParameter.GetBytes(), forEncryption);
        this.forEncryption = forEncryption;
    }

    public string GetAlgorithmName()
    {
        return ResourceStrings.Lookup(-467437026);
    }

    /// <summary>
    /// Returning false makes BufferedCipherStream.DoFinalInto throw when a partial block is left
    /// over.
    /// </summary>
    public bool IsReusable()
    {
        return false;
    }

    public int GetBlockSize()
    {
        return 16;
    }

    public int TransformBlock(
        byte[] input,
        int inOff,
        byte[] output,
        int outOff)
    {
        // Initialize must run first, because without it there is no key schedule.
        if (workingKey == null)
            throw new InvalidOperationException(ResourceStrings.Lookup(-467437036));

        if (inOff + 16 > input.Length)
            throw new DataLengthException(ResourceStrings.Lookup(-467437003));

        if (outOff + 16 > output.Length)
            throw new DataLengthException(ResourceStrings.Lookup(-467436586));

        // The whole block is read into the state fields before any output is written, so input and
        // output may be the same array at the same offset, as BufferedCipherStream.DoFinalInto
        // uses it.
        UnpackBlock(input, inOff);

        if (forEncryption)
        {
            EncryptBlock(workingKey);
        }
        else
        {
            DecryptBlock(workingKey);
        }

        PackBlock(output, outOff);

        return 16;
    }

    /// <summary>
    /// Nothing needs clearing: the key schedule stays valid and every block overwrites the state
    /// fields.
    /// </summary>
    public void Reset()
    {
    }

    /// <summary>
    /// Reads the block as four consecutive 4-byte words, the same way GenerateWorkingKey reads the
    /// key bytes.
    /// </summary>
    private void UnpackBlock(byte[] input, int inOff)
    {
        state0 = Pack.ReadUInt32(input, inOff);
        state1 = Pack.ReadUInt32(input, inOff + 4);
        state2 = Pack.ReadUInt32(input, inOff + 8);
        state3 = Pack.ReadUInt32(input, inOff + 12);
    }

    private void PackBlock(byte[] output, int outOff)
    {
        Pack.WriteUInt32(state0, output, outOff);
        Pack.WriteUInt32(state1, output, outOff + 4);
        Pack.WriteUInt32(state2, output, outOff + 8);
        Pack.WriteUInt32(state3, output, outOff + 12);
    }

    /// <summary>
    /// Round 0 adds keys[0]; the loop then runs two table rounds per pass, followed by one more
    /// table round and the substitution-only last round.
    /// </summary>
    private void EncryptBlock(uint[,] keys)
    {
        state0 ^= keys[0, 0];
        state1 ^= keys[0, 1];
        state2 ^= keys[0, 2];
        state3 ^= keys[0, 3];

        // round is post-incremented on the fourth word of each half, so all four words of a round
        // use the same key row.
        uint round = 1;
        uint r0, r1, r2, r3;

        // With 10 rounds the loop covers rounds 1-2, 3-4, 5-6 and 7-8 and leaves round = 9; with
        // 12 or 14 it stops at 11 or 13, so the code after it handles rounds - 1 and rounds.
        while (round < rounds - 1)
        {
            // Nc, the number of columns comprising a state, is 4.
            r0 = encryptionTable[state0 & 0xff] ^ Shift(encryptionTable[(state1 >> 8) & 0xff], 24) ^
                 Shift(encryptionTable[(state2 >> 16) & 0xff], 16) ^ Shift(encryptionTable[state3 >> 24 & 0xff], 8) ^ keys[round, 0];
            // Each output column takes byte 0 from its own column and bytes 1, 2 and 3 from the
            // next three columns, which folds ShiftRows into the lookups; r0 to r3 hold the first
            // half so no state word is overwritten while still needed.
            r1 = encryptionTable[state1 & 0xff] ^ Shift(encryptionTable[(state2 >> 8) & 0xff], 24) ^
                 Shift(encryptionTable[(state3 >> 16) & 0xff], 16) ^ Shift(encryptionTable[state0 >> 24 & 0xff], 8) ^ keys[round, 1];
            r2 = encryptionTable[state2 & 0xff] ^ Shift(encryptionTable[(state3 >> 8) & 0xff], 24) ^
                 Shift(encryptionTable[(state0 >> 16) & 0xff], 16) ^ Shift(encryptionTable[state1 >> 24 & 0xff], 8) ^ keys[round, 2];
            r3 = encryptionTable[state3 & 0xff] ^ Shift(encryptionTable[(state0 >> 8) & 0xff], 24) ^
                 Shift(encryptionTable[(state1 >> 16) & 0xff], 16) ^ Shift(encryptionTable[state2 >> 24 & 0xff], 8) ^ keys[round++, 3];

            state0 = encryptionTable[r0 & 0xff] ^ Shift(encryptionTable[(r1 >> 8) & 0xff], 24) ^
                     Shift(encryptionTable[(r2 >> 16) & 0xff], 16) ^ Shift(encryptionTable[r3 >> 24 & 0xff], 8) ^ keys[round, 0];
            state1 = encryptionTable[r1 & 0xff] ^ Shift(encryptionTable[(r2 >> 8) & 0xff], 24) ^
                     Shift(encryptionTable[(r3 >> 16) & 0xff], 16) ^ Shift(encryptionTable[r0 >> 24 & 0xff], 8) ^ keys[round, 1];
            state2 = encryptionTable[r2 & 0xff] ^ Shift(encryptionTable[(r3 >> 8) & 0xff], 24) ^
                     Shift(encryptionTable[(r0 >> 16) & 0xff], 16) ^ Shift(encryptionTable[r1 >> 24 & 0xff], 8) ^ keys[round, 2];
            state3 = encryptionTable[r3 & 0xff] ^ Shift(encryptionTable[(r0 >> 8) & 0xff], 24) ^
                     Shift(encryptionTable[(r1 >> 16) & 0xff], 16) ^ Shift(encryptionTable[r2 >> 24 & 0xff], 8) ^ keys[round++, 3];
        }

        // The second-to-last round still uses the full table, and its post-increment leaves round
        // equal to rounds for the last key row.
        r0 = encryptionTable[state0 & 0xff] ^ Shift(encryptionTable[(state1 >> 8) & 0xff], 24) ^
             Shift(encryptionTable[(state2 >> 16) & 0xff], 16) ^ Shift(encryptionTable[state3 >> 24 & 0xff], 8) ^ keys[round, 0];
        r1 = encryptionTable[state1 & 0xff] ^ Shift(encryptionTable[(state2 >> 8) & 0xff], 24) ^
             Shift(encryptionTable[(state3 >> 16) & 0xff], 16) ^ Shift(encryptionTable[state0 >> 24 & 0xff], 8) ^ keys[round, 1];
        r2 = encryptionTable[state2 & 0xff] ^ Shift(encryptionTable[(state3 >> 8) & 0xff], 24) ^
             Shift(encryptionTable[(state0 >> 16) & 0xff], 16) ^ Shift(encryptionTable[state1 >> 24 & 0xff], 8) ^ keys[round, 2];
        r3 = encryptionTable[state3 & 0xff] ^ Shift(encryptionTable[(state0 >> 8) & 0xff], 24) ^
             Shift(encryptionTable[(state1 >> 16) & 0xff], 16) ^ Shift(encryptionTable[state2 >> 24 & 0xff], 8) ^ keys[round++, 3];

        // the final round's table is a simple function of S so we don't use a whole other four tables for it

        state0 = sBox[r0 & 0xff] ^ (uint)(sBox[(r1 >> 8) & 0xff] << 8) ^ (uint)(sBox[(r2 >> 16) & 0xff] << 16) ^
                 (uint)(sBox[r3 >> 24 & 0xff] << 24) ^ keys[round, 0];
        state1 = sBox[r1 & 0xff] ^ (uint)(sBox[(r2 >> 8) & 0xff] << 8) ^ (uint)(sBox[(r3 >> 16) & 0xff] << 16) ^
                 (uint)(sBox[r0 >> 24 & 0xff] << 24) ^ keys[round, 1];
        state2 = sBox[r2 & 0xff] ^ (uint)(sBox[(r3 >> 8) & 0xff] << 8) ^ (uint)(sBox[(r0 >> 16) & 0xff] << 16) ^
                 (uint)(sBox[r1 >> 24 & 0xff] << 24) ^ keys[round, 2];
        state3 = sBox[r3 & 0xff] ^ (uint)(sBox[(r0 >> 8) & 0xff] << 8) ^ (uint)(sBox[(r1 >> 16) & 0xff] << 16) ^
                 (uint)(sBox[r2 >> 24 & 0xff] << 24) ^ keys[round, 3];
    }

    /// <summary>
    /// Mirrors EncryptBlock in reverse: it starts from the last key row, walks round downward two
    /// at a time, and finishes with inverseSBox and keys[0]. Bytes come from the previous columns
    /// instead of the next ones, which undoes ShiftRows.
    /// </summary>
    private void DecryptBlock(uint[,] keys)
    {
        state0 ^= keys[rounds, 0];
        state1 ^= keys[rounds, 1];
        state2 ^= keys[rounds, 2];
        state3 ^= keys[rounds, 3];

        int round = rounds - 1;
        uint r0, r1, r2, r3;

        // With 10 rounds the loop covers rounds 9-8, 7-6, 5-4 and 3-2 and leaves round = 1.
        while (round > 1)
        {
            // Nc, the number of columns comprising a state, is 4.
            r0 = decryptionTable[state0 & 0xff] ^ Shift(decryptionTable[(state3 >> 8) & 0xff], 24) ^
                 Shift(decryptionTable[(state2 >> 16) & 0xff], 16) ^ Shift(decryptionTable[state1 >> 24 & 0xff], 8) ^ keys[round, 0];
            r1 = decryptionTable[state1 & 0xff] ^ Shift(decryptionTable[(state0 >> 8) & 0xff], 24) ^
                 Shift(decryptionTable[(state3 >> 16) & 0xff], 16) ^ Shift(decryptionTable[state2 >> 24 & 0xff], 8) ^ keys[round, 1];
            r2 = decryptionTable[state2 & 0xff] ^ Shift(decryptionTable[(state1 >> 8) & 0xff], 24) ^
                 Shift(decryptionTable[(state0 >> 16) & 0xff], 16) ^ Shift(decryptionTable[state3 >> 24 & 0xff], 8) ^ keys[round, 2];
            r3 = decryptionTable[state3 & 0xff] ^ Shift(decryptionTable[(state2 >> 8) & 0xff], 24) ^
                 Shift(decryptionTable[(state1 >> 16) & 0xff], 16) ^ Shift(decryptionTable[state0 >> 24 & 0xff], 8) ^ keys[round--, 3];

            state0 = decryptionTable[r0 & 0xff] ^ Shift(decryptionTable[(r3 >> 8) & 0xff], 24) ^
                     Shift(decryptionTable[(r2 >> 16) & 0xff], 16) ^ Shift(decryptionTable[r1 >> 24 & 0xff], 8) ^ keys[round, 0];
            state1 = decryptionTable[r1 & 0xff] ^ Shift(decryptionTable[(r0 >> 8) & 0xff], 24) ^
                     Shift(decryptionTable[(r3 >> 16) & 0xff], 16) ^ Shift(decryptionTable[r2 >> 24 & 0xff], 8) ^ keys[round, 1];
            state2 = decryptionTable[r2 & 0xff] ^ Shift(decryptionTable[(r1 >> 8) & 0xff], 24) ^
                     Shift(decryptionTable[(r0 >> 16) & 0xff], 16) ^ Shift(decryptionTable[r3 >> 24 & 0xff], 8) ^ keys[round, 2];
            state3 = decryptionTable[r3 & 0xff] ^ Shift(decryptionTable[(r2 >> 8) & 0xff], 24) ^
                     Shift(decryptionTable[(r1 >> 16) & 0xff], 16) ^ Shift(decryptionTable[r0 >> 24 & 0xff], 8) ^ keys[round--, 3];
        }

        // Round 1 uses the full inverse table with keys[1] and is not decremented, because the
        // last step reads keys[0] directly.
        r0 = decryptionTable[state0 & 0xff] ^ Shift(decryptionTable[(state3 >> 8) & 0xff], 24) ^
             Shift(decryptionTable[(state2 >> 16) & 0xff], 16) ^ Shift(decryptionTable[state1 >> 24 & 0xff], 8) ^ keys[round, 0];
        r1 = decryptionTable[state1 & 0xff] ^ Shift(decryptionTable[(state0 >> 8) & 0xff], 24) ^
             Shift(decryptionTable[(state3 >> 16) & 0xff], 16) ^ Shift(decryptionTable[state2 >> 24 & 0xff], 8) ^ keys[round, 1];
        r2 = decryptionTable[state2 & 0xff] ^ Shift(decryptionTable[(state1 >> 8) & 0xff], 24) ^
             Shift(decryptionTable[(state0 >> 16) & 0xff], 16) ^ Shift(decryptionTable[state3 >> 24 & 0xff], 8) ^ keys[round, 2];
        r3 = decryptionTable[state3 & 0xff] ^ Shift(decryptionTable[(state2 >> 8) & 0xff], 24) ^
             Shift(decryptionTable[(state1 >> 16) & 0xff], 16) ^ Shift(decryptionTable[state0 >> 24 & 0xff], 8) ^ keys[round, 3];

        // the final round's table is a simple function of S so we don't use a whole other four tables for it

        state0 = inverseSBox[r0 & 0xff] ^ (uint)(inverseSBox[(r3 >> 8) & 0xff] << 8) ^ (uint)(inverseSBox[(r2 >> 16) & 0xff] << 16) ^
                 (uint)(inverseSBox[r1 >> 24 & 0xff] << 24) ^ keys[0, 0];
        state1 = inverseSBox[r1 & 0xff] ^ (uint)(inverseSBox[(r0 >> 8) & 0xff] << 8) ^ (uint)(inverseSBox[(r3 >> 16) & 0xff] << 16) ^
                 (uint)(inverseSBox[r2 >> 24 & 0xff] << 24) ^ keys[0, 1];
        state2 = inverseSBox[r2 & 0xff] ^ (uint)(inverseSBox[(r1 >> 8) & 0xff] << 8) ^ (uint)(inverseSBox[(r0 >> 16) & 0xff] << 16) ^
                 (uint)(inverseSBox[r3 >> 24 & 0xff] << 24) ^ keys[0, 2];
        state3 = inverseSBox[r3 & 0xff] ^ (uint)(inverseSBox[(r2 >> 8) & 0xff] << 8) ^ (uint)(inverseSBox[(r1 >> 16) & 0xff] << 16) ^
                 (uint)(inverseSBox[r0 >> 24 & 0xff] << 24) ^ keys[0, 3];
    }
}
