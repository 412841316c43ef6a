/*
 * Computes an HMAC on top of Sha1Hasher, and defines SlotKey, a key whose identity is its index
 * alone. Initialize pads the key and primes an inner and an outer hasher state, and Append feeds
 * message bytes. Finish completes the inner hash, runs it through the outer state and writes the
 * MAC. It then restores the primed inner state, so the same key serves the next message.
 * Initialize must run before Append or Finish.
 */
using System;

internal sealed class HmacContext {
    private readonly int _blockSizeInBytes;
    private readonly int _hashSizeInBytes;
    private readonly byte[] _hashXoringBuffer;
    private readonly byte[] _keyXoringFillBuffer;
    private readonly Sha1Hasher _hasher = new Sha1Hasher();
    private Sha1Hasher _innerHasher;
    private Sha1Hasher _outerHasher;

    public HmacContext() {
        _hashSizeInBytes = _hasher.HashSize();
        _blockSizeInBytes = _hasher.HashBlockSize();
        _hashXoringBuffer = new byte[_blockSizeInBytes];
        // Holds the outer-padded key block followed by space for the inner digest, so Finish feeds
        // the outer hash from a single buffer.
        _keyXoringFillBuffer = new byte[_blockSizeInBytes + _hashSizeInBytes];
    }

    public void Initialize(byte[] key) {
        _hasher.Reset();

        var keyLength = key.Length;
        // A key longer than a block is hashed first, and that digest, hash-size bytes long,
        // becomes the key.
        if (keyLength > _blockSizeInBytes) {
            _hasher.Write(key, 0, keyLength);
            _hasher.FinalizeHash(_hashXoringBuffer, 0);
            keyLength = _hashSizeInBytes;
        } else {
            Array.Copy(key, 0, _hashXoringBuffer, 0, keyLength);
        }

        Array.Clear(_hashXoringBuffer, keyLength, _blockSizeInBytes - keyLength);
        Array.Copy(_hashXoringBuffer, 0, _keyXoringFillBuffer, 0,
            _blockSizeInBytes);

        XorWithFillByte(_hashXoringBuffer, _blockSizeInBytes, 0x36);
        XorWithFillByte(_keyXoringFillBuffer, _blockSizeInBytes, 0x5C);

        // Cloned before the inner pad is written, so the outer state holds only the outer-pad
        // block.
        _outerHasher = _hasher.Clone();
        _outerHasher.Write(_keyXoringFillBuffer, 0, _blockSizeInBytes);

        _hasher.Write(_hashXoringBuffer, 0, _hashXoringBuffer.Length);
        // _hasher keeps this primed inner state for Append, and the clone lets Finish return to
        // it.
        _innerHasher = _hasher.Clone();
    }

    public int GetHashSize() {
        return _hashSizeInBytes;
    }

    public void Append(byte[] inBuffer, int start, int number) {
        _hasher.Write(inBuffer, start, number);
    }

    public int Finish(byte[] outBuffer, int start) {
        _hasher.FinalizeHash(_keyXoringFillBuffer, _blockSizeInBytes);
        _hasher.CopyFrom(_outerHasher);
        _hasher.Write(_keyXoringFillBuffer, _blockSizeInBytes, _hasher.HashSize());
        var transformationSize = _hasher.FinalizeHash(outBuffer, start);

        // Clears only the inner digest; the outer-pad block stays for the next message.
        Array.Clear(_keyXoringFillBuffer, _blockSizeInBytes, _hashSizeInBytes);

        _hasher.CopyFrom(_innerHasher);
        return transformationSize;
    }

    private static void XorWithFillByte(byte[] buffer, int count,
        byte fillByte) {
        for (var c = 0; c < count; ++c) {
            buffer[c] ^= fillByte;
        }
    }
}

internal struct SlotKey {
    private int _index;
    private readonly byte _flag;

    public SlotKey(int index, byte flag) : this() {
        SetIndex(index);
        _flag = flag;
    }

    public int GetIndex() {
        return _index;
    }

    public void SetIndex(int value) {
        _index = value;
    }

    public byte GetFlag() {
        return _flag;
    }

    public bool IsSameIndex(SlotKey other) {
        return other.GetIndex() == GetIndex();
    }

    // override object.Equals
    public override bool Equals(object obj) {
        if (!(obj is SlotKey)) {
            return false;
        }

        // Equality, == and GetHashCode use only the index, so new SlotKey(3, 1) equals new
        // SlotKey(3, 2).
        return IsSameIndex((SlotKey)obj);
    }

    public static bool operator ==(SlotKey me, SlotKey other)
    {
        return me.IsSameIndex(other);
    }

    public static bool operator !=(SlotKey me, SlotKey other)
    {
        return !(me == other);
    }

    public override int GetHashCode() {
        return GetIndex().GetHashCode();
    }

    public override string ToString() {
        return GetIndex().ToString();
    }
}
