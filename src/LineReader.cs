using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Enumerates the lines of a stream starting with the last line
/// </summary>
public sealed class LineReader : IEnumerable<string>
{
    /// <summary>
    /// Encoding
    /// </summary>
    private readonly Encoding fileEncoding;

    /// <summary>
    /// The maximum number of bytes read per block
    /// </summary>
    private readonly int maxBytesPerRow;

    /// <summary>
    /// Function which returns the Stream for each enumeration
    /// </summary>
    private readonly Func<Stream> streamProvider;

    /// <summary>
    /// Function which tells whether the byte at the given position starts a character
    /// </summary>
    private Func<long, byte, bool> LineBy;

    /// Limit of bytes skipped while looking for the start of a character
    private const int PreByteSize = 4;

    /// <summary>
    /// The LineReader constructor initializes the fields of the LineReader class
    /// </summary>
    /// <param name="streamProvider">Function which provides a stream</param>
    /// <param name="fileEncoding"> The encoding of the file</param>
    /// <param name="maxBytesPerRow"> The maximum number of bytes read per block</param>
    public LineReader(Func<Stream> streamProvider, Encoding fileEncoding, int maxBytesPerRow)
    {
        this.streamProvider = streamProvider;
        this.fileEncoding   = fileEncoding;
        this.maxBytesPerRow = maxBytesPerRow;
        // Every byte is a whole character, so a block may start anywhere.
        if (fileEncoding.IsSingleByte)
        {
            LineBy = (startPosition, character) => true;
        }
        else if (fileEncoding is UnicodeEncoding)
        {
            // UTF-16 characters start at even offsets, counted from the stream start, not from the
            // block.
            LineBy = (startPosition, character) => (startPosition & 0x01) == 0x00;
        }
        else if (fileEncoding is UTF8Encoding)
        {
            LineBy = (startPosition, character) =>
            {
                // UTF-8 starts a character at an ASCII byte (0xxxxxxx) or a lead byte (11xxxxxx);
                // continuation bytes (10xxxxxx) return false.
                if ((character & 0x80) == 0x00)
                    return true;
                if ((character & 0xC0) == 0xC0)
                    return true;
                return false;
            };
        }
        else
        {
            // Other multi-byte encodings have no start test, so they are refused.
            throw new ArgumentException("Encoding not supported!");
        }
    }

    /// <summary>
    /// Function which tries to separate the file into rows based on the file encoding
    /// </summary>
    /// <returns> The lines of the file from the last to the first</returns>
    public IEnumerator<string> GetEnumerator()
    {
        Stream stream = streamProvider();
        // Disposed here because no enumerator exists yet to own the stream.
        if (!stream.CanSeek)
        {
            stream.Dispose();
            throw new NotSupportedException("Can't seek specified stream!");
        }
        if (!stream.CanRead)
        {
            stream.Dispose();
            throw new NotSupportedException("Can't read specified stream!");
        }
        // These checks run at once; the iterator body only runs on the first MoveNext.
        return GetEnumeratorConsumingStream(stream);
    }

    /// <summary>
    /// The GetEnumeratorConsumingStream method reads the stream backwards block by block and separates it into lines based on the encoding
    /// </summary>
    /// <param name="stream">Stream of the complete file, disposed when the enumeration ends</param>
    /// <returns> Strings of a line</returns>
    private IEnumerator<string> GetEnumeratorConsumingStream(Stream stream)
    {
        using (stream)
        {
            long remainingLength = stream.Length;
            // An odd length would leave half a UTF-16 character.
            if (fileEncoding is UnicodeEncoding && (remainingLength & 0x01) != 0)
                throw new InvalidDataException("Invalid length of a UNICODE file!");
            /// One block plus the bytes carried over from the previous block
            byte[] tempBuffer = new byte[maxBytesPerRow + 3];
            // Sized for a full block plus the three carried bytes.
            char[] tempCharBuffer = new char[fileEncoding.GetMaxCharCount(tempBuffer.Length)];
            /// Number of bytes at the beginning of the last block which do not start a character
            int preByteLength = 0;
            /// True if the last processed character was a line feed
            bool wasLineFeed = false;
            /// True as long as no line was completed
            bool isNotJetInitialized = true;
            /// Part of the current line which was read from the blocks after the current block
            string stringBuilder = null;
            while (remainingLength > 0)
            {
                int bytesRead;
                // Lengths above int.MaxValue cannot be cast; the next line caps the count at
                // maxBytesPerRow anyway.
                if (remainingLength <= int.MaxValue)
                    bytesRead = (int)remainingLength;
                else
                    bytesRead = maxBytesPerRow;
                /// Count of bytes to read, at most the block size
                bytesRead = Math.Min(bytesRead, maxBytesPerRow);
                /// Remove the amount of data which is read now from the remaining length
                remainingLength -= bytesRead;
                /// Position the stream to the beginning of the block
                stream.Position = remainingLength;
                /// Read the block of raw data from the file    
                StreamReadExtensions.ReadExactly(stream, tempBuffer, bytesRead);
                /// Append the bytes carried over from the previous block
                if (preByteLength > 0 && bytesRead != maxBytesPerRow)
                    Buffer.BlockCopy(tempBuffer, maxBytesPerRow, tempBuffer, bytesRead, preByteLength);
                // Carried bytes come from the block after this one. E.g. with 4096-byte blocks and
                // a 100-byte read, 2 carried bytes move from 4096 to 100 and bytesRead becomes
                // 102.
                bytesRead += preByteLength;
                /// Skip the bytes which do not start a character
                {
                    int startsAt;
                    // At most three bytes may be skipped; more, or a block with no character start,
                    // throws.
                    for (startsAt = 0; !LineBy(remainingLength + startsAt, tempBuffer[startsAt]);)
                        if (++startsAt == PreByteSize || startsAt == bytesRead)
                            throw new InvalidDataException("No valid sequence start!");
                    // Skipped bytes belong to a character begun in the earlier block, so they are
                    // carried there.
                    preByteLength = startsAt;
                }
                {
                    /// Convert the rest of the block to chars
                    int numOfChars = fileEncoding.GetChars(tempBuffer, preByteLength, bytesRead - preByteLength, tempCharBuffer, 0);
                    /// End of the chars which are not yet part of a returned line
                    int lineEnd = numOfChars;
                    while (numOfChars-- > 0)
                    {
                        /// Get the char from the buffer, going backwards
                        char character = tempCharBuffer[numOfChars];
                        /// A CR in front of a LF belongs to the same line break
                        if (wasLineFeed)
                        {
                            // wasLineFeed survives across blocks, so a CR ending one block pairs
                            // with an LF starting the next.
                            wasLineFeed = false;
                            if (character == '\r')
                            {
                                // Stepping lineEnd over the CR keeps CRLF one break instead of
                                // adding an empty line.
                                lineEnd--;
                                continue;
                            }
                        }
                        if (character != '\n' && character != '\r')
                            continue;
                        // Mark LF, so that we can handle a preceding CR
                        if (character == '\n')
                            wasLineFeed = true;
                        /// Prepare the Substring
                        int startIndex = numOfChars + 1;
                        // Empty when two breaks are adjacent.
                        string substring = new string(tempCharBuffer, startIndex, lineEnd - startIndex);
                        lineEnd = numOfChars;
                        /// Concatenate the substring with the rest of the line which we processed already
                        string finalSubstring = stringBuilder != null ? string.Concat(substring, stringBuilder)
                                                                      : substring;
                        /// Ignore an empty line at the end of the file
                        if (!(isNotJetInitialized && finalSubstring.Length == 0))
                            yield return finalSubstring;
                        // Only the break closing the last line may be dropped when empty: "a\n"
                        // yields "a", while "a\n\n" yields "" then "a".
                        isNotJetInitialized = false;
                        stringBuilder = null;
                    }
                    /// add left-over chars found (no line break)
                    stringBuilder = lineEnd != 0                          ? new string(tempCharBuffer, 0, lineEnd) + stringBuilder
                                                                          : null;
                }
                /// Keep the bytes which are not processed behind the block area of the tempBuffer
                if (preByteLength != 0)
                    System.Buffer.BlockCopy(tempBuffer, 0, tempBuffer, maxBytesPerRow, preByteLength);
            }
            // Nothing may be carried past the block at offset 0.
            if (preByteLength != 0)
                throw new InvalidDataException("There are some bytes which can't be converted to characters");
            /// Return the first line of the file
            if (isNotJetInitialized && string.IsNullOrEmpty(stringBuilder))
                yield break;
            // An empty stream yields nothing, text with no break yields itself, and "\n" alone
            // yields one empty string.
            yield return stringBuilder ?? string.Empty;
        }
    }

    /// <summary>
    /// Untyped form of GetEnumerator.
    /// </summary>
    /// <returns>A line enumerator.</returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
