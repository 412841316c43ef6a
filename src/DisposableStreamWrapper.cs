/// <summary>
/// Exposes an ISymmetricTransform through the BlockTransformBase interface, forwarding block size
/// and both block transforms straight to it. IsReusable reports true.
/// </summary>
internal sealed class DisposableStreamWrapper : BlockTransformBase
{
    private readonly ISymmetricTransform transform;

    public DisposableStreamWrapper(ISymmetricTransform transform)
    {
        this.transform = transform;
    }

    /// <summary>
    /// Dispose only resets the wrapped transform and never disposes it, so the wrapper keeps using
    /// the same transform after Dispose.
    /// </summary>
    public override void Dispose()
    {
        transform.Reset();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsReusable() { return true; }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetInputBlockSize()
    {
        return transform.GetBlockSize();
    }

    public override int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
    {
        return transform.TransformBlockInto(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
    }

    public override byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
    {
        return transform.TransformFinalBlock(inputBuffer, inputOffset, inputCount);
    }
}
