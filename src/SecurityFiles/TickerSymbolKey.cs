using System;
using System.IO;

/// <summary>
/// A lookup key that carries only a ticker symbol; SecurityCatalog builds one from a name to find
/// the loaded record with that symbol. Symbols match case-insensitively, as the records sort.
/// </summary>
public sealed class TickerSymbolKey : ITickerIdentity
{
    public TickerSymbolKey(string tickerSymbol)
    {
        TickerSymbol = tickerSymbol;
    }

    public string TickerSymbol { get; }

    public int GetSortRank()
    {
        return 0;
    }

    public int GetPriority()
    {
        return 0;
    }

    public string GetExchangeCode()
    {
        return string.Empty;
    }

    public DateTime GetStartDate()
    {
        return DateTime.MinValue;
    }

    public DateTime GetEndDate()
    {
        return DateTime.MinValue;
    }

    public string GetFilePath(DirectoryInfo directory)
    {
        throw new NotSupportedException("A lookup key names no data file");
    }

    public int CompareTo(ITickerIdentity other)
    {
        return string.Compare(TickerSymbol, other.TickerSymbol, true);
    }

    public override bool Equals(object obj)
    {
        return obj is ITickerIdentity other && CompareTo(other) == 0;
    }

    public override int GetHashCode()
    {
        return StringComparer.OrdinalIgnoreCase.GetHashCode(TickerSymbol ?? string.Empty);
    }
}
