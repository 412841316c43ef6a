/*
 * Stores a historical dividend for Australian shares, adding the franked percentage to the base
 * dividend fields. Copying and updating follow the base class pattern but go through
 * FrankedDividend, so the franking value travels with the dates, rate and status.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel {
    public class HistoricalAustralianDividendObject : HistoricalDividendObject, IFrankedDividend, IDividendInfo, IHistoricalDividend, IReadOnlyFrankedDividend {
        public HistoricalAustralianDividendObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Typed on HistoricalDividendObject rather than on this class, which gives it the same
        /// type as the inherited TypeSafeHistoricalDividendObjectID.
        /// </summary>
        TypeSafeObjectID<HistoricalDividendObject> _TypeSafeHistoricalAustralianDividendObjectID;
        [NonPersistent]
        public TypeSafeObjectID<HistoricalDividendObject> TypeSafeHistoricalAustralianDividendObjectID {
            get {
                if (_TypeSafeHistoricalAustralianDividendObjectID == null) _TypeSafeHistoricalAustralianDividendObjectID = this;
                return _TypeSafeHistoricalAustralianDividendObjectID;
            }
        }

        decimal _PercentFranked;
        /// <summary>
        /// Stored with 10 decimal places, the same scale as DividendRatePerUnit.
        /// </summary>
        [DbType("decimal(18, 10)")]
        public decimal PercentFranked {
            get { return _PercentFranked; }
            set { SetPropertyValue("PercentFranked", ref _PercentFranked, value); }
        }

        public override IDividendInfo CreateHistoricalDividendCopy() { return CreateHistoricalAustralianDividendCopy(); }
        /// <summary>
        /// The status is read when the copy is made, so it shows whether this row was saved at that
        /// moment.
        /// </summary>
        public IFrankedDividend CreateHistoricalAustralianDividendCopy() { return new FrankedDividend(ExDividendDate, DividendPayDate, DividendRatePerUnit, PercentFranked, HistoricalDividendStatus); }

        /// <summary>
        /// Throws InvalidCastException unless the data implements IReadOnlyFrankedDividend.
        /// </summary>
        public override void Update(IHistoricalDividend readOnlyHistoricalDividend) { Update((IReadOnlyFrankedDividend)readOnlyHistoricalDividend); }
        public void Update(IReadOnlyFrankedDividend readOnlyHistoricalAustralianDividend) { FrankedDividend.CopyFromDividend(this, readOnlyHistoricalAustralianDividend); }
    }
}
