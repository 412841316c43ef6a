/*
 * Disposable binary reader over a stream resource, with typed reads, counted byte reads, nested
 * sub-streams and flag tests.
 */
using System;

public interface IBinaryStream : IStreamResource, IDisposable
{
    long ReadInt64();
    long ReadLength();
    IBinaryStream ReadNested();
    int ReadInt32();
    uint ReadUInt32();
    long ReadOffset();
    double ReadDouble();
    byte[] ReadBytes(int count);
    Guid ReadGuid();
    string ReadString();
    bool HasFlag(int flag);
}
