/*
 * Represents an open Forex trade. The shared margin fields come from OpenMarginTradeBaseObject,
 * and this class adds the lot size, which is stored as a decimal column.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel
{
    /// <summary>
    /// Defines the domain object for a Forex trade.
    /// </summary>
    public sealed class OpenForexTradeObject : OpenMarginTradeBaseObject
    {
        public OpenForexTradeObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The typed ID is converted from this object on first access and cached, and it is not
        /// stored.
        /// </summary>
        private TypeSafeObjectID<OpenForexTradeObject> _ID;
        [NonPersistent]
        public TypeSafeObjectID<OpenForexTradeObject> TypeSafeOpenForexTradeObjectID { get { if (_ID == null) { _ID = this; } return _ID; } }
        /// <summary>
        /// This value is read-only and computed, so XPO does not persist it. Every Forex trade
        /// reports InstrumentType.Forex.
        /// </summary>
        public override InstrumentType InstrumentType => InstrumentType.Forex;
        /// <summary>
        /// decimal(18, 6) allows up to 12 digits before the point and 6 after it, for example
        /// 123456789012.123456.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal LotSize { get { return _LotSize; } set { SetPropertyValue(nameof(LotSize), ref _LotSize, value); } }
        private decimal _LotSize;
    }
}
