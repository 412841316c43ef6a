using System;
using System.IO;

/// <summary>
/// One fixed-layout stock entry; fields are read at set offsets with padding skipped between them.
/// </summary>
public sealed class StockRecord : ITickerIdentity, IComparable<ITickerIdentity>
{
    private int _sortRank;
    private int _priority;
    private string _tickerSymbol;
    private string _exchangeCode;
    private DateTime _startDate;
    private DateTime _endDate;

    public int GetSortRank()
    {
        return _sortRank;
    }

    private void SetSortRank(int value)
    {
        _sortRank = value;
    }

    public int GetPriority()
    {
        return _priority;
    }

    private void SetPriority(int value)
    {
        _priority = value;
    }

    public string TickerSymbol
    {
        get { return _tickerSymbol; }
        private set { _tickerSymbol = value; }
    }

    public string GetExchangeCode()
    {
        return _exchangeCode;
    }

    private void SetExchangeCode(string value)
    {
        _exchangeCode = value;
    }

    public DateTime GetStartDate()
    {
        return _startDate;
    }

    private void SetStartDate(DateTime value)
    {
        _startDate = value;
    }

    public DateTime GetEndDate()
    {
        return _endDate;
    }

    private void SetEndDate(DateTime value)
    {
        _endDate = value;
    }

    /// <summary>
    /// Reads and skips in exactly this order; the skips total 156 bytes between fields, so changing
    /// any field width or skip shifts every later field.
    /// </summary>
    public static StockRecord ReadRecord(RecordReader source)
    {
        var newEntity = new StockRecord();
        source.Seek(2, SeekOrigin.Current);
        newEntity.SetSortRank(source.ReadInt());
        source.Seek(3, SeekOrigin.Current);
        newEntity.SetPriority(source.ReadInt());
        source.Seek(4, SeekOrigin.Current);
        newEntity.TickerSymbol = source.ReadShortString(14);
        source.Seek(7, SeekOrigin.Current);
        newEntity.SetExchangeCode(source.ReadString(16));
        source.Seek(16, SeekOrigin.Current);
        newEntity.SetStartDate(ParseDate((int)source.ReadUInt()));
        source.Seek(4, SeekOrigin.Current);
        newEntity.SetEndDate(ParseDate((int)source.ReadUInt()));
        source.Seek(116, SeekOrigin.Current);

        return newEntity;
    }

    /// <summary>
    /// Decodes a number laid out as century digit, two-digit year, month and day, counting from
    /// 1900; for example 1050315 gives 2005-03-15 and 991231 gives 1999-12-31.
    /// </summary>
    private static DateTime ParseDate(int value)
    {
        // Only the century digits 0 and 1 are accepted; anything outside these ranges becomes
        // 1910-01-01.
        if ((value >= 100101 && value <= 991231) ||
            (value >= 1000101 && value <= 1991231))
        {
            var year = value / 10000 % 100;
            var month = value / 100 % 100;
            var day = value % 100;
            var century = value / 1000000;

            // Month and day are not checked beyond the digit ranges, so a value like 1051340
            // throws ArgumentOutOfRangeException here.
            return new DateTime(year + (century * 100 + 1900), month, day);
        }
        return new DateTime(1910, 1, 1);
    }

    public int CompareTo(ITickerIdentity other)
    {
        // Orders records by ticker symbol, ignoring case.
        return string.Compare(TickerSymbol, other.TickerSymbol, true);
    }

    // SecurityCatalog finds a record with List.IndexOf and a name-only TickerSymbolKey, so a record
    // equals any ticker with the same symbol (case ignored), as it sorts.
    public override bool Equals(object obj)
    {
        return obj is ITickerIdentity other && CompareTo(other) == 0;
    }

    public override int GetHashCode()
    {
        return StringComparer.OrdinalIgnoreCase.GetHashCode(TickerSymbol ?? string.Empty);
    }

    public string GetFilePath(DirectoryInfo directory)
    {
        var fileName = string.Format(ResourceStrings.Lookup(-467506122), GetSortRank());
        return Path.Combine(directory.FullName, fileName);
    }

    public override string ToString()
    {
        var format = ResourceStrings.Lookup(-467435024);
        return string.Format(format, TickerSymbol, GetExchangeCode());
    }
}
