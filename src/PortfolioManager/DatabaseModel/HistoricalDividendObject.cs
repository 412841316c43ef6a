/*
 * Stores one historical dividend of a stock ticker, with its ex-dividend date, pay date and
 * per-unit rate. Its status is not stored but read from whether the object has a valid Oid, and
 * the IHistoricalDividend setter ignores any status handed in. CreateHistoricalDividendCopy and
 * Update are virtual so the franked subclass can use its own record type and copy routine.
 */
using System;
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel {
    public class HistoricalDividendObject : ModelObjectBase, IDividendInfo, IHistoricalDividend {
        public HistoricalDividendObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        TypeSafeObjectID<HistoricalDividendObject> _TypeSafeHistoricalDividendObjectID;
        [NonPersistent]
        public TypeSafeObjectID<HistoricalDividendObject> TypeSafeHistoricalDividendObjectID {
            get {
                if (_TypeSafeHistoricalDividendObjectID == null) _TypeSafeHistoricalDividendObjectID = this;
                return _TypeSafeHistoricalDividendObjectID;
            }
        }

        StockTickerObject _StockTickerObject;
        /// <summary>
        /// Pairs with a HistoricalDividendObjects collection on StockTickerObject.
        /// </summary>
        [Association("StockTickerObject-HistoricalDividendObjects")]
        public StockTickerObject StockTickerObject {
            get { return _StockTickerObject; }
            set { SetPropertyValue("StockTickerObject", ref _StockTickerObject, value); }
        }

        DateTime _ExDividendDate;
        /// <summary>
        /// Indexed so that queries which filter or sort by ex-dividend date can use a database
        /// index.
        /// </summary>
        [Indexed]
        public DateTime ExDividendDate {
            get { return _ExDividendDate; }
            set { SetPropertyValue("ExDividendDate", ref _ExDividendDate, value); }
        }

        DateTime _DividendPayDate;
        public DateTime DividendPayDate {
            get { return _DividendPayDate; }
            set { SetPropertyValue("DividendPayDate", ref _DividendPayDate, value); }
        }

        decimal _DividendRatePerUnit;
        [DbType("decimal(18, 10)")]
        public decimal DividendRatePerUnit {
            get { return _DividendRatePerUnit; }
            set { SetPropertyValue("DividendRatePerUnit", ref _DividendRatePerUnit, value); }
        }

        /// <summary>
        /// Worked out on each read: IsOidValid true gives InDatabase and false gives New, and since
        /// it is NonPersistent it has no column.
        /// </summary>
        [NonPersistent]
        public HistoricalDividendStatus HistoricalDividendStatus { get { if (IsOidValid) return HistoricalDividendStatus.InDatabase; else return HistoricalDividendStatus.New; } }
        /// <summary>
        /// A stored dividend's status is whether its row is saved, so a status handed in through the
        /// interface (as a feed copy carries one) leaves it unchanged.
        /// </summary>
        HistoricalDividendStatus IHistoricalDividend.HistoricalDividendStatus { get { return HistoricalDividendStatus; } set { } }

        /// <summary>
        /// The record is built from plain values, so it holds them as they were at the time of this
        /// call.
        /// </summary>
        public virtual IDividendInfo CreateHistoricalDividendCopy() { return new DividendRecord(ExDividendDate, DividendPayDate, DividendRatePerUnit, HistoricalDividendStatus); }

        /// <summary>
        /// This is virtual, and the Australian subclass overrides it to copy the franking value as
        /// well.
        /// </summary>
        public virtual void Update(IHistoricalDividend readOnlyHistoricalDividend) { DividendRecord.CopyDividendFields(this, readOnlyHistoricalDividend); }
    }
}
