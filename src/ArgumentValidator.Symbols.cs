using System;
using System.Linq;

/// <summary>
/// This piece holds what the ticker and watch-list windows ask for when the user pastes a list of
/// ticker symbols.
/// </summary>
public static partial class ArgumentValidator
{
    /// <summary>
    /// The longest ticker symbol a ticker or watch-list symbol holds (their symbol rules and columns).
    /// </summary>
    private const int MaxTickerSymbolLength = 32;

    private static readonly char[] SymbolSeparators = { ',', ';', ' ', '\t', '\r', '\n' };

    /// <summary>
    /// The symbols of a pasted list, separated by commas, semicolons, spaces or line breaks, in their
    /// order, blanks dropped. A symbol longer than a ticker symbol can be throws FormatException,
    /// which the windows show to the user.
    /// </summary>
    public static string[] SplitSymbols(string tickerSymbols)
    {
        var symbols = (tickerSymbols ?? string.Empty)
            .Split(SymbolSeparators, StringSplitOptions.RemoveEmptyEntries)
            .Select(symbol => symbol.Trim())
            .Where(symbol => symbol.Length > 0)
            .ToArray();

        var tooLong = symbols.FirstOrDefault(symbol => symbol.Length > MaxTickerSymbolLength);
        if (tooLong != null)
        {
            throw new FormatException(string.Format("The ticker symbol \"{0}\" is longer than {1} characters.", tooLong, MaxTickerSymbolLength));
        }

        return symbols;
    }
}
