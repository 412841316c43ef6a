/// <summary>
/// Reports input and output block sizes and transforms a span of one array into another.
/// </summary>
internal interface IBlockCipher {
    int GetInputBlockSize();
    int GetOutputBlockSize();
    int TransformBlock(byte[] message, int offset, int len, byte[] message2, int offset2);
}
