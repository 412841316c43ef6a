/*
 * Reads one ticker entry from a binary record stream and exposes its fields through getters, with
 * setters private to the reader. Records compare, equal and hash by ticker symbol ignoring case,
 * and map to a per-record data file named from the sort rank.
 */
using PortfolioManager.DatabaseModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

[SuppressMessage("ReSharper", "NotAccessedField.Local"), SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Local")]
public sealed class TickerRecord : ITickerIdentity, IComparable<ITickerIdentity>
{
    private int sortRank;

    private int priority;

    private string exchangeCode;

    private DateTime startDate;

    private DateTime endDate;

    public int GetSortRank() => this.sortRank;

    private void SetSortRank(int value)
    {
        this.sortRank = value;
    }

    public int GetPriority() => this.priority;

    private void SetPriority(int value)
    {
        this.priority = value;
    }

    public string TickerSymbol { get; private set; }

    public string GetExchangeCode() => this.exchangeCode;

    private void SetExchangeCode(string value)
    {
        this.exchangeCode = value;
    }

    public DateTime GetStartDate() => this.startDate;

    private void SetStartDate(DateTime value)
    {
        this.startDate = value;
    }

    public DateTime GetEndDate() => this.endDate;

    private void SetEndDate(DateTime value)
    {
        this.endDate = value;
    }

    public static TickerRecord ReadFrom(RecordReader reader)
    {
        // Fields are read in file order and the Seek calls skip gap bytes between them, so every
        // read and skip must stay in this sequence for later fields to line up.
        var record = new TickerRecord();
        record.SetSortRank(reader.ReadInt32());
        reader.Seek(3, SeekOrigin.Current);
        record.SetPriority(reader.ReadInt32());
        reader.Seek(2, SeekOrigin.Current);
        record.SetExchangeCode(reader.ReadFixedString(16));
        reader.Seek(2, SeekOrigin.Current);
        record.SetStartDate(ToDate((int)reader.ReadUInt32()));
        record.SetEndDate(ToDate((int)reader.ReadUInt32()));
        reader.Seek(3, SeekOrigin.Current);
        record.TickerSymbol = reader.ReadPaddedString(14);
        reader.Seek(3, SeekOrigin.Current);
        return record;
    }

    private static DateTime ToDate(int value)
    {
        // Accepts packed values of the form CYYMMDD where C is 0 or 1 and adds C*100+1900 to the
        // two-digit year: 1240315 gives century 1, year 24, month 3, day 15, so 2024-03-15. Values
        // outside both ranges map to 1910-01-01; an in-range value with an impossible month or day
        // makes the DateTime constructor throw.
        if (value >= 100101 && value <= 991231 || value >= 1000101 && value <= 1991231)
        {
            int year = value / 10000 % 100;
            int month = value / 100 % 100;
            int day = value % 100;
            int century = value / 1000000;
            return new DateTime(year + (century * 100 + 1900), month, day, 0, 0, 0, DateTimeKind.Unspecified);
        }
        return new DateTime(1910, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
    }

    public int CompareTo(ITickerIdentity other)
    {
        return string.Compare(this.TickerSymbol, other.TickerSymbol, true);
    }

    // SecurityCatalog finds a record with List.IndexOf and a name-only TickerSymbolKey, so a record
    // equals any ticker with the same symbol (case ignored), as it sorts.
    public override bool Equals(object obj)
    {
        return obj is ITickerIdentity other && CompareTo(other) == 0;
    }

    public override int GetHashCode()
    {
        // Null symbols hash as the empty string, and case is ignored so records that Equals
        // matches by symbol hash alike.
        return StringComparer.OrdinalIgnoreCase.GetHashCode(TickerSymbol ?? string.Empty);
    }

    public string GetFilePath(DirectoryInfo directory)
    {
        // A sort rank of 42 gives Bdata_42.txt inside the given directory.
        var fileName = $"Bdata_{this.GetSortRank()}.txt";
        return Path.Combine(directory.FullName, fileName);
    }

    public override string ToString()
    {
        const string format = @"{0} dated {1:d}";
        return string.Format(format, this.TickerSymbol, this.GetExchangeCode());
    }
}
