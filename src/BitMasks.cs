internal static class BitMasks
{
    /// <summary>
    /// Keeps only the high eight bits of the value; for example 0x12345678 becomes 0x12000000.
    /// </summary>
    public static int TopByte(int inNetLong)
    {
        int outLong = unchecked(inNetLong);
        if (outLong != 0)
        {
            return (int) ((uint) outLong & 0xFF000000);
        }
        else
        {
            return 0;
        }
    }
}
