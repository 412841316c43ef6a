using System;
using PortfolioManager.Core.Quote;

/// <summary>
/// Record layout of the tick quote files: the moment, then last, last size, bid, bid size, ask,
/// ask size, volume, aux1 and aux2; 8 + 9 × 8 = 80 bytes.
/// </summary>
public sealed class TickQuoteSerializer : IVersionedRecord<IQuoteSnapshot>
{
    private static readonly Guid Identifier = new Guid("5d2a8e71-3c6b-4f09-8a1d-9e4b7c2f6a35");

    public Guid GetIdentifier() => Identifier;

    public Version Version => new Version(1, 0);

    public long GetLength() => 80L;

    public DateTime GetTimestamp(IQuoteSnapshot unit) => unit.DateTime;

    public IQuoteSnapshot Deserialize(IBinaryStream stream)
    {
        DateTime dateTime = DateTime.FromBinary(stream.ReadOffset());
        double last = stream.ReadDouble();
        double lastSize = stream.ReadDouble();
        double bid = stream.ReadDouble();
        double bidSize = stream.ReadDouble();
        double ask = stream.ReadDouble();
        double askSize = stream.ReadDouble();
        double volume = stream.ReadDouble();
        double aux1 = stream.ReadDouble();
        double aux2 = stream.ReadDouble();
        return new TickQuote(last, lastSize, bid, bidSize, ask, askSize, volume, dateTime, aux1, aux2, QuoteStatus.InDatabase);
    }

    public void Serialize(IBinaryStore store, IQuoteSnapshot unit)
    {
        store.WriteLength(unit.DateTime.ToBinary());
        store.WriteDouble(unit.Last);
        store.WriteDouble(unit.LastSize);
        store.WriteDouble(unit.Bid);
        store.WriteDouble(unit.BidSize);
        store.WriteDouble(unit.Ask);
        store.WriteDouble(unit.AskSize);
        store.WriteDouble(unit.Volume);
        store.WriteDouble(unit.Aux1);
        store.WriteDouble(unit.Aux2);
    }
}
