using System;
using PortfolioManager.Core.Quote;

/// <summary>
/// Record layout of the end-of-day quote files: the day, then close, open, high, low, volume,
/// open interest, aux1 and aux2; 8 + 8 × 8 = 72 bytes.
/// </summary>
public sealed class EndOfDayQuoteSerializer : IVersionedRecord<IEndOfDayQuote>
{
    private static readonly Guid Identifier = new Guid("0b9f3c2e-6a41-4d8e-9c57-2f1e8d4a7b10");

    public Guid GetIdentifier() => Identifier;

    public Version Version => new Version(1, 0);

    public long GetLength() => 72L;

    public DateTime GetTimestamp(IEndOfDayQuote unit) => unit.DateTime;

    public IEndOfDayQuote Deserialize(IBinaryStream stream)
    {
        DateTime dateTime = DateTime.FromBinary(stream.ReadOffset());
        double close = stream.ReadDouble();
        double open = stream.ReadDouble();
        double high = stream.ReadDouble();
        double low = stream.ReadDouble();
        double volume = stream.ReadDouble();
        double openInterest = stream.ReadDouble();
        double aux1 = stream.ReadDouble();
        double aux2 = stream.ReadDouble();
        return new EndOfDayQuote(close, open, high, low, volume, openInterest, dateTime, aux1, aux2, QuoteStatus.InDatabase);
    }

    public void Serialize(IBinaryStore store, IEndOfDayQuote unit)
    {
        store.WriteLength(unit.DateTime.ToBinary());
        store.WriteDouble(unit.Close);
        store.WriteDouble(unit.Open);
        store.WriteDouble(unit.High);
        store.WriteDouble(unit.Low);
        store.WriteDouble(unit.Volume);
        store.WriteDouble(unit.OI);
        store.WriteDouble(unit.Aux1);
        store.WriteDouble(unit.Aux2);
    }
}
