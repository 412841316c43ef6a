using System;
using System.IO;
using PortfolioManager.Core.Quote;

/// <summary>
/// Reads end-of-day quotes from a ticker's price file. A record holds one four-byte field per
/// field the ticker stores (its priority, as SectionIndex counts them): the date as a yyyymmdd
/// integer, then open, high, low, close, volume and open interest; absent fields read as zero.
/// </summary>
public static class EndOfDayQuoteReader
{
    private const int FieldSize = 4;

    public static int GetRecordSize(ITickerIdentity ticker)
    {
        return ticker.GetPriority() * FieldSize;
    }

    /// <summary>
    /// Reads the record at the reader's position; false when the file ends before the record does
    /// or the date is not a valid day.
    /// </summary>
    public static bool TryReadQuote(RecordReader reader, ITickerIdentity ticker, out IEndOfDayQuote quote)
    {
        quote = null;
        var fieldCount = ticker.GetPriority();
        if (fieldCount < 1 || reader.Length - reader.Position < GetRecordSize(ticker))
        {
            return false;
        }

        var date = reader.ReadDate();
        var values = new double[6];
        for (var i = 0; i < fieldCount - 1; i++)
        {
            var value = reader.ReadSingle();
            if (i < values.Length)
            {
                values[i] = value;
            }
        }

        int year = date / 10000, month = (date / 100) % 100, day = date % 100;
        if (year < 1 || year > 9999 || month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month))
        {
            return false;
        }

        quote = new EndOfDayQuote(values[3], values[0], values[1], values[2], values[4], values[5],
            new DateTime(year, month, day), 0, 0, QuoteStatus.New);
        return true;
    }
}
