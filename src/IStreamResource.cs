/*
 * Disposable stream resource that can flush, rewind, test for more data and read all of its bytes.
 */
using System;

public interface IStreamResource : IDisposable
{
    void Flush();
    void Rewind();
    bool HasMoreData();
    byte[] ReadAllBytes();
}
