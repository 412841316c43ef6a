/*
 * Stores a futures contract as a ticker, adding tick size, tick value and a currency that can
 * differ from its market's. The currency actually used is a persistent alias chosen by
 * IsCurrencyDifferent, and CurrencyObject exposes it to code written against the base ticker. Data
 * goes out through a mapper into a detached FuturesTickerInfo and comes back in through
 * FuturesTickerInfo.CopyTickerInfo.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel {

    public class FuturesTickerObject : TickerBaseObject, IFuturesInfo, IStockInfo, ITickerSummary, IReadOnlyFuturesInfo {
        public FuturesTickerObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        TypeSafeObjectID<FuturesTickerObject> _TypeSafeFuturesTickerObjectID;
        [NonPersistent]
        public TypeSafeObjectID<FuturesTickerObject> TypeSafeFuturesTickerObjectID {
            get {
                if (_TypeSafeFuturesTickerObjectID == null) _TypeSafeFuturesTickerObjectID = this;
                return _TypeSafeFuturesTickerObjectID;
            }
        }

        /// <summary>
        /// SelectedCurrencyObject reads this switch, and while it is false
        /// TheDifferentCurrencyObject has no effect.
        /// </summary>
        bool _IsCurrencyDifferent;
        public bool IsCurrencyDifferent {
            get { return _IsCurrencyDifferent; }
            set { SetPropertyValue("IsCurrencyDifferent", ref _IsCurrencyDifferent, value); }
        }

        CurrencyObject _TheDifferentCurrencyObject;
        [Association("TheDifferentCurrencyObject-FuturesTickerObjects")]
        public CurrencyObject TheDifferentCurrencyObject {
            get { return _TheDifferentCurrencyObject; }
            set { SetPropertyValue("TheDifferentCurrencyObject", ref _TheDifferentCurrencyObject, value); }
        }

        /// <summary>
        /// For example, IsCurrencyDifferent false gives MarketObject.CurrencyObject even if
        /// TheDifferentCurrencyObject is set, and true gives TheDifferentCurrencyObject. Because it
        /// is an alias, the expression can also be used in XPO criteria.
        /// </summary>
        [PersistentAlias("Iif(IsCurrencyDifferent = true, TheDifferentCurrencyObject, MarketObject.CurrencyObject)")]
        public CurrencyObject SelectedCurrencyObject { get { return (CurrencyObject)EvaluateAlias("SelectedCurrencyObject"); } }

        public override CurrencyObject CurrencyObject { get { return SelectedCurrencyObject; } }

        decimal? _TickValue;
        /// <summary>
        /// Nullable so a contract can lack a tick value, and stored with 6 decimal places, while
        /// TickSize keeps 10.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal? TickValue {
            get { return _TickValue; }
            set { SetPropertyValue("TickValue", ref _TickValue, value); }
        }

        decimal? _TickSize;
        [DbType("decimal(18, 10)")]
        public decimal? TickSize {
            get { return _TickSize; }
            set { SetPropertyValue("TickSize", ref _TickSize, value); }
        }

        public override IStockInfo CreateTickerInfoDataCopy() { return CreateFuturesInfoDataCopy(); }
        public IFuturesInfo CreateFuturesInfoDataCopy() {
            // Created without a UnitOfWork and filled by the mapper from the IFuturesInfo view of
            // this ticker.
            var futuresInfoData = new FuturesTickerInfo();
            MapperProvider.GetMapper().Map<IFuturesInfo, FuturesTickerInfo>(this, futuresInfoData);
            return futuresInfoData;
        }

        /// <summary>
        /// Throws InvalidCastException unless the data implements IReadOnlyFuturesInfo.
        /// </summary>
        public override void Update(ITickerSummary readOnlyTickerInfoData) { Update((IReadOnlyFuturesInfo)readOnlyTickerInfoData); }
        public void Update(IReadOnlyFuturesInfo readOnlyFuturesInfoData) { FuturesTickerInfo.CopyTickerInfo(this, readOnlyFuturesInfoData); }
    }
}
