/*
 * Shared base for open margin trades. It is non-persistent, so it has no table of its own; its
 * margin columns are stored with each derived trade (Forex, futures and share margin). It adds a
 * flag for whether the margin is fixed and a single decimal field whose meaning depends on that
 * flag.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel
{
    /// <summary>
    /// Defines the domain-object base for an open margin trade.
    /// </summary>
    [NonPersistent]
    public abstract class OpenMarginTradeBaseObject : OpenTradeBaseObject
    {
        protected OpenMarginTradeBaseObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// This typed ID is cached separately from the typed IDs of the base class and of the
        /// subclasses.
        /// </summary>
        private TypeSafeObjectID<OpenMarginTradeBaseObject> _ID;
        [NonPersistent]
        public TypeSafeObjectID<OpenMarginTradeBaseObject> TypeSafeOpenMarginTradeBaseObjectID { get { if (_ID == null) { _ID = this; } return _ID; } }
        /// <summary>
        /// This flag decides how LeverageOrMarginPerContract is read: as a fixed margin per
        /// contract when true, or as leverage when false.
        /// </summary>
        public bool IsFixedMargin { get { return _IsFixedMargin; } set { SetPropertyValue(nameof(IsFixedMargin), ref _IsFixedMargin, value); } }
        /// <summary>
        /// Stored as decimal(18, 6), which gives 12 integer digits and 6 fractional digits.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal LeverageOrMarginPerContract { get { return _LeverageOrMarginPerContract; } set { SetPropertyValue(nameof(LeverageOrMarginPerContract), ref _LeverageOrMarginPerContract, value); } }
        private decimal _LeverageOrMarginPerContract;
        private bool _IsFixedMargin;
    }
}
