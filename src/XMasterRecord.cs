/*
 * Builds a ticker record from a fixed-layout binary entry read through RecordReader, then serves
 * its fields through getters. Equality, hashing and ordering all use only the ticker symbol,
 * ignoring case.
 */
using System;
using System.IO;

public sealed class XMasterRecord : ITickerIdentity, IComparable<ITickerIdentity>
{
    private int _sortRank;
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
        return 7;
    }

    public string TickerSymbol { get; private set; }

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

    public static XMasterRecord ReadFrom(RecordReader r)
    {
        XMasterRecord screen = new XMasterRecord();

        // The seeks skip bytes this record does not keep; their sizes and the order of the reads
        // follow the entry layout, and the final seek moves past the entry's remaining bytes so
        // the next ReadFrom starts where it should.
        r.Seek(1, SeekOrigin.Current);
        screen.TickerSymbol = r.ReadString(15);
        screen.SetExchangeCode(r.ReadStoredValue(46));

        r.Seek(3, SeekOrigin.Current);
        screen.SetSortRank(r.ReadInteger());

        r.Seek(37, SeekOrigin.Current);
        screen.SetStartDate(IntegerDateToDateTime(r.ReadDate()));

        r.Seek(8, SeekOrigin.Current);
        screen.SetEndDate(IntegerDateToDateTime(r.ReadDate()));

        r.Seek(30, SeekOrigin.Current);

        return screen;
    }

    private static DateTime IntegerDateToDateTime(int idate)
    {
        // Dates are stored as integers of the form yyyymmdd: integer division by 10000 gives the
        // year, the middle two digits give the month and the last two the day. A value such as 0
        // gives year 0 and makes the DateTime constructor throw.
        int year = idate / 10000, month = (idate / 100) % 100, day = idate % 100;
        return new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Unspecified);
    }

    public int CompareTo(ITickerIdentity other)
    {
        return String.Compare(this.TickerSymbol, other.TickerSymbol, true);
    }

    // SecurityCatalog finds a record with List.IndexOf and a name-only TickerSymbolKey, so a record
    // equals any ticker with the same symbol (case ignored), as it sorts.
    public override bool Equals(object obj)
    {
        return obj is ITickerIdentity other && CompareTo(other) == 0;
    }

    public override int GetHashCode()
    {
        // A null symbol hashes as the empty string.
        return StringComparer.OrdinalIgnoreCase.GetHashCode(TickerSymbol ?? string.Empty);
    }

    public string GetFilePath(DirectoryInfo directory)
    {
        // A rank above 255 gives SB, otherwise SW; rank 300 yields "<directory>\SB.png".
        string type = string.Format(@"S{0}", (GetSortRank() > 255) ? "B" : "W");
        return string.Format(@"{0}\{1}.png", directory.FullName, type);
    }

    public override string ToString()
    {
        string text = @"{0} ({1})";
        return string.Format(text, TickerSymbol, GetExchangeCode());
    }
}
