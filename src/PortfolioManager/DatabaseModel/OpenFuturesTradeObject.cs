/*
 * Represents an open futures trade. It takes the margin settings from OpenMarginTradeBaseObject
 * and adds the tick value and tick size, each stored with its own decimal precision.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel
{
    /// <summary>
    /// Defines the domain-object of a Futures trade.
    /// </summary>
    public sealed class OpenFuturesTradeObject : OpenMarginTradeBaseObject
    {
        public OpenFuturesTradeObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<OpenFuturesTradeObject> _ID;
        [NonPersistent]
        public TypeSafeObjectID<OpenFuturesTradeObject> TypeSafeOpenFuturesTradeObjectID { get { if (_ID == null) { _ID = this; } return _ID; } }
        /// <summary>
        /// This constant has no setter, so it is not stored as a column.
        /// </summary>
        public override InstrumentType InstrumentType => InstrumentType.Futures;
        /// <summary>
        /// With decimal(18, 6), the tick value keeps 6 fractional digits.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal TickValue { get { return _TickValue; } set { SetPropertyValue(nameof(TickValue), ref _TickValue, value); } }
        /// <summary>
        /// The tick size uses decimal(18, 10), which gives 10 fractional digits but leaves only 8
        /// digits before the point. For example, 0.0000000001 fits, while 100000000 does not.
        /// </summary>
        [DbType("decimal(18, 10)")]
        public decimal TickSize { get { return _TickSize; } set { SetPropertyValue(nameof(TickSize), ref _TickSize, value); } }
        private decimal _TickValue, _TickSize;
    }
}
