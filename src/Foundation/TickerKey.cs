using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Core
{
    /// <summary>
    /// Identifies a ticker by its Oid. It is what the data feeds, quote caches and messages key
    /// tickers by; in messages it travels as the strings of ToStrings.
    /// </summary>
    public sealed class TickerKey : TypeSafeObjectID<TickerBaseObject>
    {
        private static readonly TickerKey nullKey = new TickerKey(-1L);

        private TickerKey(long oid)
            : base(oid)
        {
        }

        private TickerKey(TickerBaseObject ticker)
            : base(ticker)
        {
        }

        /// <summary>
        /// Reads a key back from the data of a message, as written by ToStrings.
        /// </summary>
        public static TickerKey FromMessageData(string[] data) => new TickerKey(long.Parse(data[0]));

        /// <summary>
        /// Name of the table holding the end-of-day quotes of this ticker.
        /// </summary>
        public string ToTableName() => "EOD" + Oid;

        /// <summary>
        /// Name of the table holding the realtime quotes of this ticker.
        /// </summary>
        public string ToRtTableName() => "RT" + Oid;

        /// <summary>
        /// Name of the table holding the tick quotes of this ticker.
        /// </summary>
        public string ToTickTableName() => "TICK" + Oid;

        public static implicit operator TickerKey(TickerBaseObject ticker) => new TickerKey(ticker);

        /// <summary>
        /// Any SingletonHolder stands for "no ticker": the key with Oid -1.
        /// </summary>
        public static implicit operator TickerKey(SingletonHolder holder) => nullKey;

        public override string ToString() => Oid.ToString();
    }
}
