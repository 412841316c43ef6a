/*
 * Provides string helpers: one removes a given set of characters from a string, and one tests
 * whether text is enclosed by either of two start and end marker pairs looked up from
 * ResourceStrings.
 */
using System.Text;

internal sealed class StringHelper
{
    /// <summary>
    /// Null data returns null. Each character is kept only if it does not appear in characters; for
    /// example, "a-b-c" with "-" gives "abc".
    /// </summary>
    public static string RemoveChars(string data, string characters)
    {
        if (data == null)
        {
            return null;
        }

        var stringBuilder = new StringBuilder();

        foreach (var character in data)
        {
            if (characters.IndexOf(character, 0) < 0)
            {
                stringBuilder.Append(character);
            }
        }

        return stringBuilder.ToString();
    }

    public static bool IsWrapped(string trimmedString)
    {
        // The input is trimmed again, so surrounding whitespace never affects the marker check.
        trimmedString = trimmedString.Trim();
        return (trimmedString.StartsWith(ResourceStrings.Lookup(-467443780)) && trimmedString.EndsWith(ResourceStrings.Lookup(-467443841))) ||
               (trimmedString.StartsWith(ResourceStrings.Lookup(-467443796)) && trimmedString.EndsWith(ResourceStrings.Lookup(-467443804)));
    }
}
