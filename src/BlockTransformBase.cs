using System;

/// <summary>
/// Dispose does nothing here, so a subclass that holds resources must override it.
/// </summary>
internal abstract class BlockTransformBase : IDisposable
{
    public abstract bool IsReusable();

    public abstract int GetInputBlockSize();

    public abstract int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset);

    public abstract byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount);

    public virtual void Dispose()
    {
    }
}
