using System;
using System.IO;
using System.Text;

internal static class StringExtensions
{
    /// <summary>
    /// Returns the 1-based line; 0, negative or past-the-end values give an empty string, e.g.
    /// "a\nb".GetLine(2) is "b", GetLine(3) is "".
    /// </summary>
    public static string GetLine(this string input, int line)
    {
        var reader = new StringReader(input);
        var lineCount = 0;
        string text;

        do
        {
            lineCount++;
            text = reader.ReadLine();
            if (text == null)
            {
                break;
            }
        } while (lineCount < line);

        // A line number of 0 or less still reads once, so lineCount is 1 and never matches.
        return lineCount == line ? text ?? string.Empty : string.Empty;
    }

    /// <summary>
    /// Null and empty input come back unchanged; the length must not be negative when input is
    /// longer.
    /// </summary>
    public static string Truncate(this string input, int length) => string.IsNullOrEmpty(input) ? input : input.Length > length ? input.Substring(0, length) : input;

    public static string RemovePrefix(this string input, string text, StringComparison comparison)
    {
        if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(input) && input.StartsWith(text, comparison))
        {
            input = input.Substring(text.Length);
        }

        return input;
    }

    public static string RemoveSuffix(this string input, string text, StringComparison comparison)
    {
        if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(input) && input.EndsWith(text, comparison))
        {
            input = input.Substring(0, input.Length - text.Length);
        }

        return input;
    }

    public static string RemoveSurrounding(this string input, string text, StringComparison comparison)
    {
        // Strips the suffix before the prefix, so "xax" with "x" yields "a"; each end loses at
        // most one copy.
        return input.RemoveSuffix(text, comparison).RemovePrefix(text, comparison);
    }

    public static byte[] ToByteArray(this string input)
    {
        var characters = input.ToCharArray();
        // Two bytes per UTF-16 char, in machine byte order, with no encoding step: "ab" gives 4
        // bytes.
        var bytes = new byte[characters.Length * 2];

        Buffer.BlockCopy(characters, 0, bytes, 0, bytes.Length);

        return bytes;
    }

    public static string IndentLines(this string input, uint numberOfSpaces)
    {
        var indentation = new StringBuilder();

        for (var i = 0u; i < numberOfSpaces; ++i)
        {
            indentation.Append(' ');
        }

        var indentedNewLine = string.Format(ResourceStrings.Lookup(-467589969), Environment.NewLine, indentation);

        // Also indents the first line, which has no preceding newline to replace.
        return string.Format(ResourceStrings.Lookup(-467589969), indentation, input.Replace(Environment.NewLine, indentedNewLine));
    }
}
