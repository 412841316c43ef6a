/*
 * StockTicker puts a business-model layer over a StockTickerObject from the database model. The
 * constructor takes a mutable copy of the object's stock info and hands it to the base class, and
 * every stock-info property reads that working data through StockInfoData. Each setter writes
 * through the SetProperty helper. The historical dividend list and the latest and oldest dividends
 * are not built in the constructor: each is wrapped in a DeferredValue whose factory resolves
 * database objects into business objects through the shared BusinessModelCache. Update copies
 * fields from another stock-info source into this ticker.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.BusinessModel
{
    public sealed class StockTicker : TickerBase, IMutableStockInfo, IStockInfo, ITickerSummary, IReadOnlyStockInfo
    {
        /// <summary>
        /// Each of these three holds a factory set in CreateLazyResets, so its getter below reads
        /// from a DeferredValue, not from a field filled in by the constructor.
        /// </summary>
        private DeferredValue<HistoricalDividendList> historicalDividends;
        private DeferredValue<HistoricalDividend> latestHistoricalDividend;
        private DeferredValue<HistoricalDividend> oldestHistoricalDividend;

        /// <summary>
        /// The stock-info copy is built from stockTickerObject before the base constructor runs.
        /// CreateLazyResets runs afterwards, so the dividend factories can use StockTickerObject
        /// and BusinessModelState.
        /// </summary>
        public StockTicker(IBusinessModelState businessModelState, StockTickerObject stockTickerObject) : base(businessModelState, stockTickerObject, stockTickerObject.CreateStockInfoDataCopy())
        {
            CreateLazyResets();
        }

        private void CreateLazyResets()
        {
            historicalDividends = new DeferredValue<HistoricalDividendList>(
                CreateHistoricalDividends
                );
            latestHistoricalDividend = new DeferredValue<HistoricalDividend>(
                CreateLatestHistoricalDividend
                );
            // Same pattern as CreateLatestHistoricalDividend, but written inline. It returns null
            // when the ticker object has no oldest dividend; otherwise it returns the cached
            // business object for it.
            oldestHistoricalDividend = new DeferredValue<HistoricalDividend>(
                () =>
                {
                    var oldestHistoricalDividendObject = StockTickerObject.OldestHistoricalDividendObjectOrDefault;
                    if (oldestHistoricalDividendObject == null) return null;
                    else return BusinessModelState.BusinessModelCache.GetHistoricalDividend(BusinessModelState, oldestHistoricalDividendObject);
                }
                );
        }

        /// <summary>
        /// Casts the base class's ticker data to the stock-specific interface. The cast throws
        /// InvalidCastException if that data does not implement IMutableStockInfo.
        /// </summary>
        private IMutableStockInfo StockInfoData => (IMutableStockInfo)TickerInfoData;
        public StockTickerObject StockTickerObject => (StockTickerObject)TickerBaseObject;
        /// <summary>
        /// The list's factory builds it from StockTickerObject.HistoricalDividendObjects when this
        /// getter reads the DeferredValue.
        /// </summary>
        public HistoricalDividendList HistoricalDividends => historicalDividends.Value;
        /// <summary>
        /// Null when the underlying ticker object reports no latest dividend.
        /// </summary>
        public HistoricalDividend LatestHistoricalDividendOrDefault => latestHistoricalDividend.Value;
        public HistoricalDividend OldestHistoricalDividendOrDefault => oldestHistoricalDividend.Value;

        #region StockInfoData

        public decimal? TrailingAnnualDividendRatePerUnit
        {
            get { return StockInfoData.TrailingAnnualDividendRatePerUnit; }
            set
            {
                // SetProperty receives a getter, a setter, the new value, the property name and a
                // wrapper object. The wrapper's argument is evaluated before the call, so it wraps
                // the old value read through the getter, not the incoming one. All the setters in
                // this region follow this pattern and differ only in the wrapper type.
                this.SetProperty(
                    () => StockInfoData.TrailingAnnualDividendRatePerUnit,
                    v => StockInfoData.TrailingAnnualDividendRatePerUnit = v,
                    value,
                    () => nameof(TrailingAnnualDividendRatePerUnit),
                    new DividendRate<decimal?>(TrailingAnnualDividendRatePerUnit)
                    );
            }
        }
        public decimal? TrailingAnnualDividendYield
        {
            get { return StockInfoData.TrailingAnnualDividendYield; }
            set
            {
                this.SetProperty(
                    () => StockInfoData.TrailingAnnualDividendYield,
                    v => StockInfoData.TrailingAnnualDividendYield = v,
                    value,
                    () => nameof(TrailingAnnualDividendYield),
                    new TrailingYieldHolder<decimal?>(TrailingAnnualDividendYield)
                    );
            }
        }
        public decimal? ForwardAnnualDividendRatePerUnit
        {
            get { return StockInfoData.ForwardAnnualDividendRatePerUnit; }
            set
            {
                this.SetProperty(
                    () => StockInfoData.ForwardAnnualDividendRatePerUnit,
                    v => StockInfoData.ForwardAnnualDividendRatePerUnit = v,
                    value,
                    () => nameof(ForwardAnnualDividendRatePerUnit),
                    new ForwardRatePerUnitBinding<decimal?>(ForwardAnnualDividendRatePerUnit)
                    );
            }
        }
        public decimal? ForwardAnnualDividendYield
        {
            get { return StockInfoData.ForwardAnnualDividendYield; }
            set
            {
                this.SetProperty(
                    () => StockInfoData.ForwardAnnualDividendYield,
                    v => StockInfoData.ForwardAnnualDividendYield = v,
                    value,
                    () => nameof(ForwardAnnualDividendYield),
                    new YieldHolder<decimal?>(ForwardAnnualDividendYield)
                    );
            }
        }
        public decimal? DividendPayoutRatio
        {
            get { return StockInfoData.DividendPayoutRatio; }
            set
            {
                this.SetProperty(
                    () => StockInfoData.DividendPayoutRatio,
                    v => StockInfoData.DividendPayoutRatio = v,
                    value,
                    () => nameof(DividendPayoutRatio),
                    new PayoutRatioBinding<decimal?>(DividendPayoutRatio)
                    );
            }
        }
        public decimal? EarningsPerShare
        {
            get { return StockInfoData.EarningsPerShare; }
            set
            {
                this.SetProperty(
                    () => StockInfoData.EarningsPerShare,
                    v => StockInfoData.EarningsPerShare = v,
                    value,
                    () => nameof(EarningsPerShare),
                    new EarningsPerShareHolder<decimal?>(EarningsPerShare)
                    );
            }
        }
        public decimal? BookValuePerShare
        {
            get { return StockInfoData.BookValuePerShare; }
            set
            {
                this.SetProperty(
                    () => StockInfoData.BookValuePerShare,
                    v => StockInfoData.BookValuePerShare = v,
                    value,
                    () => nameof(BookValuePerShare),
                    new BookValueHolder<decimal?>(BookValuePerShare)
                    );
            }
        }
        public decimal? PriceToSalesRatio
        {
            get { return StockInfoData.PriceToSalesRatio; }
            set
            {
                this.SetProperty(
                    () => StockInfoData.PriceToSalesRatio,
                    v => StockInfoData.PriceToSalesRatio = v,
                    value,
                    () => nameof(PriceToSalesRatio),
                    new PriceToSalesRatioBox<decimal?>(PriceToSalesRatio)
                    );
            }
        }
        public decimal? PriceToEarningsRatio
        {
            get { return StockInfoData.PriceToEarningsRatio; }
            set
            {
                this.SetProperty(
                    () => StockInfoData.PriceToEarningsRatio,
                    v => StockInfoData.PriceToEarningsRatio = v,
                    value,
                    () => nameof(PriceToEarningsRatio),
                    new PriceToEarningsBinding<decimal?>(PriceToEarningsRatio)
                    );
            }
        }
        public decimal? PriceEarningsToGrowthRatio
        {
            get { return StockInfoData.PriceEarningsToGrowthRatio; }
            set
            {
                this.SetProperty(
                    () => StockInfoData.PriceEarningsToGrowthRatio,
                    v => StockInfoData.PriceEarningsToGrowthRatio = v,
                    value,
                    () => nameof(PriceEarningsToGrowthRatio),
                    new RatioBox<decimal?>(PriceEarningsToGrowthRatio)
                    );
            }
        }
        /// <summary>
        /// MarketCapitalization and FloatingStock use long? instead of decimal?, and their wrappers
        /// are typed to match.
        /// </summary>
        public long? MarketCapitalization
        {
            get { return StockInfoData.MarketCapitalization; }
            set
            {
                this.SetProperty(
                    () => StockInfoData.MarketCapitalization,
                    v => StockInfoData.MarketCapitalization = v,
                    value,
                    () => nameof(MarketCapitalization),
                    new MarketCapitalizationBinding<long?>(MarketCapitalization)
                    );
            }
        }
        public long? FloatingStock
        {
            get { return StockInfoData.FloatingStock; }
            set
            {
                this.SetProperty(
                    () => StockInfoData.FloatingStock,
                    v => StockInfoData.FloatingStock = v,
                    value,
                    () => nameof(FloatingStock),
                    new StockHolder<long?>(FloatingStock)
                    );
            }
        }

        #endregion

        /// <summary>
        /// The base signature accepts any ITickerSummary, but the cast throws InvalidCastException
        /// unless the argument also implements IReadOnlyStockInfo.
        /// </summary>
        public override void Update(ITickerSummary readOnlyTickerInfoData)
        {
            // The cast makes overload resolution pick Update(IReadOnlyStockInfo). Without it, this
            // call would bind to this same method and recurse.
            Update((IReadOnlyStockInfo)readOnlyTickerInfoData);
        }
        public void Update(IReadOnlyStockInfo readOnlyStockInfoData)
        {
            // This ticker is passed as the target, not StockInfoData. Any assignment the helper
            // makes through IMutableStockInfo therefore runs the SetProperty setters above and
            // does not write the data copy directly.
            StockFundamentals.CopyPopulatedFields(this, readOnlyStockInfoData);
        }
        public IMutableStockInfo CreateStockInfoDataCopy()
        {
            // The copy comes from the current working data, including values set through the
            // properties, not from the StockTickerObject.
            return StockInfoData.CreateStockInfoDataCopy();
        }
        private HistoricalDividendList CreateHistoricalDividends()
        {
            // The list is given the shared BusinessModelState along with the ticker object's
            // dividend objects.
            return new HistoricalDividendList(BusinessModelState, StockTickerObject.HistoricalDividendObjects);
        }
        private HistoricalDividend CreateLatestHistoricalDividend()
        {
            var latestHistoricalDividendObject = StockTickerObject.LatestHistoricalDividendObjectOrDefault;
            // A missing latest dividend object gives null rather than a cache lookup.
            if (latestHistoricalDividendObject == null) return null;
            // The cache resolves the database object into its HistoricalDividend, using the same
            // BusinessModelState as the oldest-dividend factory.
            return BusinessModelState.BusinessModelCache.GetHistoricalDividend(BusinessModelState, latestHistoricalDividendObject);
        }
    }
}
