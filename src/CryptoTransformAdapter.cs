using System.Security.Cryptography;

internal sealed class CryptoTransformAdapter : BlockTransformBase
{
    private readonly ICryptoTransform _cryptoTransform;

    public CryptoTransformAdapter(ICryptoTransform cryptoTransform)
    {
        _cryptoTransform = cryptoTransform;
    }

    /// <summary>
    /// Disposing the adapter also disposes the wrapped transform, so the adapter owns it.
    /// </summary>
    public override void Dispose()
    {
        _cryptoTransform.Dispose();
    }

    public override bool IsReusable()
    {
        return _cryptoTransform.CanReuseTransform;
    }

    public override int GetInputBlockSize()
    {
        return _cryptoTransform.InputBlockSize;
    }

    /// <summary>
    /// Each call passes straight through to the wrapped ICryptoTransform, which keeps its own
    /// block-size and offset rules.
    /// </summary>
    public override int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
    {
        return _cryptoTransform.TransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
    }

    public override byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
    {
        return _cryptoTransform.TransformFinalBlock(inputBuffer, inputOffset, inputCount);
    }
}
