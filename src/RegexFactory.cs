using System.Text.RegularExpressions;

/// <summary>
/// Builds the pattern that finds a value written between an opening and a closing marker, such
/// as a parameter in a CSV column header. The value is captured in the group ColumnToFieldMapBuilder
/// reads.
/// </summary>
public static class RegexFactory
{
    public static Regex Create(string openingMarker, string closingMarker)
    {
        string pattern = Regex.Escape(openingMarker) + "(?<" + ResourceStrings.Lookup(-467532453) + ">.*?)" + Regex.Escape(closingMarker);
        return new Regex(pattern, RegexOptions.CultureInvariant);
    }
}
