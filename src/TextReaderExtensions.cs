using System.IO;

/// <summary>
/// Line helpers for text readers.
/// </summary>
public static class TextReaderExtensions
{
    /// <summary>
    /// Reads and drops up to count lines; stops early at the end of the text.
    /// </summary>
    public static void SkipLines(this TextReader reader, int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (reader.ReadLine() == null)
            {
                return;
            }
        }
    }
}
