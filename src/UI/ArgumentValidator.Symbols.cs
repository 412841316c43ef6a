using System;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// The piece the ticker and watch list windows ask for: the symbols of a typed or pasted list.
/// </summary>
public static partial class ArgumentValidator
{
    private static readonly Regex SymbolSeparators = new Regex(@"[\s,;]+");

    /// <summary>
    /// The symbols of the list, separated by white space, commas or semicolons, each once (the
    /// first spelling of a symbol repeated in another case is kept). A list with no symbol is a
    /// FormatException, which the windows show before adding anything.
    /// </summary>
    public static string[] SplitSymbols(string text)
    {
        string[] symbols = SymbolSeparators.Split(text ?? string.Empty)
            .Where(symbol => symbol.Length > 0)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToArray();
        if (symbols.Length == 0)
        {
            throw new FormatException("The list holds no ticker symbol.");
        }
        return symbols;
    }
}
