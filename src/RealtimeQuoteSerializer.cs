/*
 * Writes and reads a realtime quote as a fixed-size binary record: first the timestamp from
 * DateTime.ToBinary, then High, Low, Open, Close, Volume, Aux1 and Aux2 as doubles.
 */
using System;
using PortfolioManager.Core.Quote;

public sealed class RealtimeQuoteSerializer : IVersionedRecord<IRealtimeQuote>
{
    public Guid GetIdentifier()
    {
        return new Guid(ResourceStrings.Lookup(-467481136));
    }

    public Version Version => new Version(1, 0);

    public long GetLength()
    {
        // 64 is one 64-bit timestamp plus seven doubles: 8 + 7 × 8 = 64 bytes.
        return 64L;
    }

    public DateTime GetTimestamp(IRealtimeQuote obj)
    {
        return obj.DateTime;
    }

    public IRealtimeQuote Deserialize(IBinaryStream reader)
    {
        // Fields are read in the order Serialize writes them and held in locals, because the
        // constructor takes them in a different order.
        var dateTime = DateTime.FromBinary(reader.ReadOffset());

        var high = reader.ReadDouble();
        var low = reader.ReadDouble();
        var open = reader.ReadDouble();
        var close = reader.ReadDouble();
        var volume = reader.ReadDouble();
        var aux1 = reader.ReadDouble();
        var aux2 = reader.ReadDouble();

        // Every deserialized quote is marked InDatabase.
        return new RealtimeQuote(close, open, high, low, volume, dateTime, aux1, aux2, QuoteStatus.InDatabase);
    }

    public void Serialize(IBinaryStore writer, IRealtimeQuote obj)
    {
        DateTime dateTime = obj.DateTime;
        writer.WriteLength(dateTime.ToBinary());
        writer.WriteDouble(obj.High);
        writer.WriteDouble(obj.Low);
        writer.WriteDouble(obj.Open);
        writer.WriteDouble(obj.Close);
        writer.WriteDouble(obj.Volume);
        writer.WriteDouble(obj.Aux1);
        writer.WriteDouble(obj.Aux2);
    }
}
