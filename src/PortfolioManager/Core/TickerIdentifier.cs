using System;

namespace PortfolioManager.Core
{
    /// <summary>
    /// Identifies a ticker named by an import row: its market, kind and symbol. Equality and hashing
    /// use all three, so it can serve as a dictionary key and in Distinct.
    /// </summary>
    public sealed class TickerIdentifier : IEquatable<TickerIdentifier>
    {
        public TickerIdentifier(MarketIdentifier marketIdentifier, TickerType tickerType, string tickerSymbol)
        {
            MarketIdentifier = marketIdentifier;
            TickerType = tickerType;
            TickerSymbol = tickerSymbol;
        }

        public MarketIdentifier MarketIdentifier { get; }

        public TickerType TickerType { get; }

        public string TickerSymbol { get; }

        public bool Equals(TickerIdentifier other)
        {
            return !ReferenceEquals(other, null) && MarketIdentifier == other.MarketIdentifier
                && TickerType == other.TickerType && TickerSymbol == other.TickerSymbol;
        }

        public override bool Equals(object obj) => Equals(obj as TickerIdentifier);

        public override int GetHashCode()
        {
            return HashCodeHelper.CombineHash(HashCodeHelper.CombineHash(MarketIdentifier?.GetHashCode() ?? 0,
                TickerType.GetHashCode()), TickerSymbol?.GetHashCode() ?? 0);
        }

        public static bool operator ==(TickerIdentifier left, TickerIdentifier right)
        {
            return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
        }

        public static bool operator !=(TickerIdentifier left, TickerIdentifier right) => !(left == right);
    }
}
