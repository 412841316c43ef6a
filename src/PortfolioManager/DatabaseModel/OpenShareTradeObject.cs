/*
 * Represents an open share trade that is not on margin. It extends OpenTradeBaseObject directly,
 * links optionally to an income record, and records which kind of transaction the trade is.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel
{
    /// <summary>
    /// Defines the base-model for a share trade.
    /// </summary>
    public sealed class OpenShareTradeObject : OpenTradeBaseObject
    {
        public OpenShareTradeObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The typed ID is created from this object on first read and cached, and it is not stored.
        /// </summary>
        private TypeSafeObjectID<OpenShareTradeObject> _ID;
        [NonPersistent]
        public TypeSafeObjectID<OpenShareTradeObject> TypeSafeOpenShareTradeObjectID { get { if (_ID == null) { _ID = this; } return _ID; } }
        /// <summary>
        /// This is the many-side of the association that pairs with IncomeBaseObject's
        /// OpenShareTradeObjects. Assigning it also updates that object's collection.
        /// </summary>
        [Association("IncomeBaseObject-OpenShareTradeObjects")]
        public IncomeBaseObject IncomeBaseObject { get { return _IncomeBaseObject; } set { SetPropertyValue(nameof(IncomeBaseObject), ref _IncomeBaseObject, value); } }
        /// <summary>
        /// Holds the enumerated type of transaction for this trade.
        /// </summary>
        public OpenShareTradeTransactionType OpenShareTradeTransactionType { get { return _OpenShareTradeTransactionType; } set { SetPropertyValue(nameof(OpenShareTradeTransactionType), ref _OpenShareTradeTransactionType, value); } }
        /// <summary>
        /// Because this is a computed, read-only value, XPO does not store it, and it always
        /// reports InstrumentType.Share.
        /// </summary>
        public override InstrumentType InstrumentType => InstrumentType.Share;
        private IncomeBaseObject _IncomeBaseObject;
        private OpenShareTradeTransactionType _OpenShareTradeTransactionType;
    }
}
