/*
 * Declares contracts for binary reading and writing, raw byte sources, block and symmetric cipher
 * transforms, an index-addressed byte stream, and a choice of text encoding. No implementation
 * appears here. The two transform contracts share GetAlgorithmName, GetBlockSize, Reset and an
 * Initialize that takes a direction flag and a ByteSequence of parameters, so code holding either
 * one can set it up the same way.
 */
using System;

public interface IBinaryStore : IStreamResource, IDisposable
{
    long ReadInt64();
    void WriteInt64( long value );
    long ReadLength();
    /// <summary>
    /// Takes a raw tick count as a long rather than a DateTime, so callers convert before writing.
    /// </summary>
    void WriteTimestamp( long ticks );
    void WriteBytes( byte[] bytes );
    void WriteInt32( int value );
    void WriteUInt32( uint value );
    void WriteLength( long length );
    void WriteDouble( double value );
    void WriteBuffer( byte[] buffer );
    void WriteGuid( Guid value );
    void WriteString( string value );
}

public interface IByteSource : IDisposable
{
    byte[] ReadAllBytes();
}

internal interface ICipherTransform
{
    string GetAlgorithmName();
    void Initialize( bool forEncryption, ByteSequence parameters );
    int GetBlockSize();
    bool IsReusable();
    int TransformBlock( byte[] input, int inputOffset, byte[] output, int outputOffset );
    void Reset();
}

internal interface IByteStream : IDisposable
{
    int GetBufferLength();
    /// <summary>
    /// Reads and writes address single bytes by int index, which limits one stream to int-sized
    /// positions.
    /// </summary>
    void ReadByteAt( int index, out byte value );
    void WriteByteAt( int index, ref byte value );
    void Flush();
    IByteStream Clone();
}

internal interface ISymmetricTransform
{
    string GetAlgorithmName();
    void Initialize( bool forEncryption, ByteSequence parameters );
    int GetBlockSize();
    int GetOutputSize( int inputLength );
    int GetInputSize( int length );
    byte[] ProcessBytes( byte[] input );
    byte[] ProcessSegment( byte[] input, int offset, int length );
    int TransformBlock( byte[] input, byte[] output, int outputOffset );
    int TransformBlockInto( byte[] input, int inputOffset, int length, byte[] output, int outputOffset );
    byte[] GetIV();
    byte[] ProcessBytesTrailing( byte[] input );
    byte[] ProcessSegmentTrailing( byte[] input, int offset, int length );
    int GetOutputSizeFor( byte[] output, int outputOffset );
    int TransformFinalBlock( byte[] input, byte[] output, int outputOffset );
    int TransformFinalInto( byte[] input, int inputOffset, int length, byte[] output, int outputOffset );
    void Reset();
}

public enum EncodingKind
{
    /// <summary>
    /// With explicit values, Hex is the default of an unset EncodingKind, since it is 0.
    /// </summary>
    Hex = 0,
    Base32 = 1,
}
