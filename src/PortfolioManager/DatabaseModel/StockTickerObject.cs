/*
 * Persistent stock ticker that extends the base ticker with dividend history, income records,
 * fundamental ratios and an optional currency override. The currency choice and the latest and
 * oldest dividend lookups are XPO persistent aliases, which are evaluated from criteria strings.
 * The ticker owns its income and dividend collections, and they are deleted along with it. Data
 * leaves through CreateStockInfoDataCopy, which uses AutoMapper to fill a new StockFundamentals.
 * Data comes back through Update, which hands incoming IReadOnlyStockInfo values to
 * StockFundamentals.CopyPopulatedFields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AutoMapper;

using DevExpress.Xpo;

using PortfolioManager.Core;



namespace PortfolioManager.DatabaseModel
{
    public class StockTickerObject : TickerBaseObject, IMutableStockInfo, IStockInfo, ITickerSummary, IReadOnlyStockInfo
    {
        public StockTickerObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Created from this object on first read through an implicit conversion, then cached in
        /// this field; it is not persisted.
        /// </summary>
        TypeSafeObjectID<StockTickerObject> typeSafeStockTickerObjectID;
        [NonPersistent]
        public TypeSafeObjectID<StockTickerObject> TypeSafeStockTickerObjectID
        {
            get
            {
                if (typeSafeStockTickerObjectID == null)
                    typeSafeStockTickerObjectID = this;

                return typeSafeStockTickerObjectID;
            }
        }


        /// <summary>
        /// Aggregated marks these child objects as part of the ticker, so XPO deletes them together
        /// with it. The list itself comes from GetList, keyed by the property name.
        /// </summary>
        [Aggregated, Association(@"StockTickerObject-IncomeBaseObjects")]
        public IList<IncomeBaseObject> IncomeBaseObjects
        {
            get { return GetList<IncomeBaseObject>(nameof(IncomeBaseObjects)); }
        }

        [Aggregated, Association(@"StockTickerObject-HistoricalDividendObjects")]
        public IList<HistoricalDividendObject> HistoricalDividendObjects
        {
            get { return GetList<HistoricalDividendObject>(nameof(HistoricalDividendObjects)); }
        }

        /// <summary>
        /// The alias keeps only the dividends whose ExDividendDate equals the largest
        /// ExDividendDate in the same collection, where ^ refers back to this ticker, and then
        /// takes the single match. For example, with ex-dates in months 1, 4 and 7, the month-7
        /// record is returned.
        /// </summary>
        [PersistentAlias("HistoricalDividendObjects[ExDividendDate=^.HistoricalDividendObjects.Max(ExDividendDate)].Single()")]
        public HistoricalDividendObject LatestHistoricalDividendObjectOrDefault => (HistoricalDividendObject) this.EvaluateAlias(nameof(LatestHistoricalDividendObjectOrDefault));

        /// <summary>
        /// This uses the same pattern with Min, so in the example above the month-1 record is
        /// returned.
        /// </summary>
        [PersistentAlias("HistoricalDividendObjects[ExDividendDate=^.HistoricalDividendObjects.Min(ExDividendDate)].Single()")]
        public HistoricalDividendObject OldestHistoricalDividendObjectOrDefault => (HistoricalDividendObject) this.EvaluateAlias(nameof(OldestHistoricalDividendObjectOrDefault));


        /// <summary>
        /// Together with TheDifferentCurrencyObject, this flag decides SelectedCurrencyObject.
        /// Setting an override currency without setting the flag has no effect on the result.
        /// </summary>
        bool isCurrencyDifferent;
        public bool IsCurrencyDifferent
        {
            get { return isCurrencyDifferent; }
            set { SetPropertyValue(nameof(IsCurrencyDifferent), ref isCurrencyDifferent, value); }
        }



        CurrencyObject theDifferentCurrencyObject;
        [Association(@"TheDifferentCurrencyObject-StockTickerObjects")]
        public CurrencyObject TheDifferentCurrencyObject
        {
            get { return theDifferentCurrencyObject; }
            set { SetPropertyValue(nameof(TheDifferentCurrencyObject), ref theDifferentCurrencyObject, value); }
        }


        /// <summary>
        /// When IsCurrencyDifferent is true, the override currency is returned even if it is null.
        /// Otherwise the market's currency is returned; for example, with the flag false and an
        /// override set, the result is still MarketObject.CurrencyObject.
        /// </summary>
        [PersistentAlias("Iif(IsCurrencyDifferent = true, TheDifferentCurrencyObject, MarketObject.CurrencyObject)")]
        public CurrencyObject SelectedCurrencyObject => (CurrencyObject) this.EvaluateAlias(nameof(SelectedCurrencyObject));

        /// <summary>
        /// Overrides the base currency, so code that reads CurrencyObject through the base type
        /// gets the selected currency.
        /// </summary>
        public override CurrencyObject CurrencyObject => this.SelectedCurrencyObject;



        decimal? trailingAnnualDividendRatePerUnit;
        /// <summary>
        /// decimal(18, 10) leaves 8 integer digits and 10 fractional digits, so values up to
        /// 99,999,999.9999999999 fit. Every rate, yield, ratio and per-share field below uses the
        /// same column type.
        /// </summary>
        [DbType("decimal(18, 10)")]
        public decimal? TrailingAnnualDividendRatePerUnit
        {
            get { return trailingAnnualDividendRatePerUnit; }
            set { SetPropertyValue(nameof(TrailingAnnualDividendRatePerUnit), ref trailingAnnualDividendRatePerUnit, value); }
        }


        decimal? trailingAnnualDividendYield;
        [DbType("decimal(18, 10)")]
        public decimal? TrailingAnnualDividendYield
        {
            get { return trailingAnnualDividendYield; }
            set { SetPropertyValue(nameof(TrailingAnnualDividendYield), ref trailingAnnualDividendYield, value); }
        }


        decimal? forwardAnnualDividendRatePerUnit;
        [DbType("decimal(18, 10)")]
        public decimal? ForwardAnnualDividendRatePerUnit
        {
            get { return forwardAnnualDividendRatePerUnit; }
            set { SetPropertyValue(nameof(ForwardAnnualDividendRatePerUnit), ref forwardAnnualDividendRatePerUnit, value); }
        }


        decimal? forwardAnnualDividendYield;
        [DbType("decimal(18, 10)")]
        public decimal? ForwardAnnualDividendYield
        {
            get { return forwardAnnualDividendYield; }
            set { SetPropertyValue(nameof(ForwardAnnualDividendYield), ref forwardAnnualDividendYield, value); }
        }


        decimal? dividendPayoutRatio;
        [DbType("decimal(18, 10)")]
        public decimal? DividendPayoutRatio
        {
            get { return dividendPayoutRatio; }
            set { SetPropertyValue(nameof(DividendPayoutRatio), ref dividendPayoutRatio, value); }
        }


        decimal? earningsPerShare;
        [DbType("decimal(18, 10)")]
        public decimal? EarningsPerShare
        {
            get { return earningsPerShare; }
            set { SetPropertyValue(nameof(EarningsPerShare), ref earningsPerShare, value); }
        }


        decimal? bookValuePerShare;
        [DbType("decimal(18, 10)")]
        public decimal? BookValuePerShare
        {
            get { return bookValuePerShare; }
            set { SetPropertyValue(nameof(BookValuePerShare), ref bookValuePerShare, value); }
        }


        decimal? priceToSalesRatio;
        [DbType("decimal(18, 10)")]
        public decimal? PriceToSalesRatio
        {
            get { return priceToSalesRatio; }
            set { SetPropertyValue(nameof(PriceToSalesRatio), ref priceToSalesRatio, value); }
        }


        decimal? priceToEarningsRatio;
        [DbType("decimal(18, 10)")]
        public decimal? PriceToEarningsRatio
        {
            get { return priceToEarningsRatio; }
            set { SetPropertyValue(nameof(PriceToEarningsRatio), ref priceToEarningsRatio, value); }
        }


        decimal? priceEarningsToGrowthRatio;
        [DbType("decimal(18, 10)")]
        public decimal? PriceEarningsToGrowthRatio
        {
            get { return priceEarningsToGrowthRatio; }
            set { SetPropertyValue(nameof(PriceEarningsToGrowthRatio), ref priceEarningsToGrowthRatio, value); }
        }


        long? marketCapitalization;
        /// <summary>
        /// No DbType is given, so this field and FloatingStock use XPO's default column mapping for
        /// a nullable long, unlike the decimal fields above.
        /// </summary>
        public long? MarketCapitalization
        {
            get { return marketCapitalization; }
            set { SetPropertyValue(nameof(MarketCapitalization), ref marketCapitalization, value); }
        }


        long? floatingStock;
        public long? FloatingStock
        {
            get { return floatingStock; }
            set { SetPropertyValue(nameof(FloatingStock), ref floatingStock, value); }
        }


        #region Mapping

        /// <summary>
        /// Returns the stock-specific copy, so callers using the base ticker API still receive the
        /// full stock data.
        /// </summary>
        public override IStockInfo CreateTickerInfoDataCopy()
        {
            return this.CreateStockInfoDataCopy();
        }

        /// <summary>
        /// Maps this object's IMutableStockInfo members into a new StockFundamentals. Changes made
        /// to the returned object's properties therefore do not pass through this object's setters.
        /// </summary>
        public IMutableStockInfo CreateStockInfoDataCopy()
        {
            var stockInfo = new StockFundamentals();
            MapperProvider.GetMapper().Map<IMutableStockInfo, StockFundamentals>(this, stockInfo);
            return stockInfo;
        }


        /// <summary>
        /// Callers must pass an IReadOnlyStockInfo; any other ITickerSummary fails the cast with
        /// InvalidCastException.
        /// </summary>
        public override void Update(ITickerSummary readOnlyTickerInfoData)
        {
            this.Update((IReadOnlyStockInfo) readOnlyTickerInfoData);
        }

        /// <summary>
        /// Both Update overloads end here. StockFundamentals.CopyPopulatedFields does the field
        /// copying, given this object and the incoming data.
        /// </summary>
        public void Update(IReadOnlyStockInfo readOnlyStockInfoData)
        {
            StockFundamentals.CopyPopulatedFields(this, readOnlyStockInfoData);
        }

        #endregion
    }
}
