/*
 * Represents an open share trade made on margin. It adds no columns of its own and relies on
 * OpenMarginTradeBaseObject for the margin flag and value.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel
{
    /// <summary>
    /// Defines the open margin trade object for a share.
    /// </summary>
    public sealed class OpenShareMarginTradeObject : OpenMarginTradeBaseObject
    {
        public OpenShareMarginTradeObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<OpenShareMarginTradeObject> _ID;
        [NonPersistent]
        public TypeSafeObjectID<OpenShareMarginTradeObject> TypeSafeOpenShareMarginTradeObjectID { get { if (_ID == null) { _ID = this; } return _ID; } }
        /// <summary>
        /// This is a read-only constant, so it is not persisted. It separates margin share trades
        /// from plain share trades.
        /// </summary>
        public override InstrumentType InstrumentType => InstrumentType.ShareMargin;
    }
}
