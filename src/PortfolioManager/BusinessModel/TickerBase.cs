/*
 * Wraps a stored ticker record and its editable stock-statistics data as one business object that
 * is bound to a dispatcher. Market, Currency and the ticker's trade list are built only on first
 * access through DeferredValue, using the shared business model state and its cache. The statistic
 * properties read from TickerInfoData and write back to it through SetProperty. Two tickers are
 * equal when they have the same runtime type and the same ticker key. Subclasses implement Update.
 */
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

#nullable enable

namespace PortfolioManager.BusinessModel {
    public abstract class TickerBase : BusinessModelMember,
        IStockInfo, ITickerSummary {
        private readonly TickerBaseObject tickerBaseObject;
        private readonly DeferredValue<Market> marketObjectCache;
        private readonly DeferredValue<Currency> currencyObjectCache;
        /// <summary>
        /// Declared nullable, but the constructor always assigns it, so the later uses apply the
        /// null-forgiving operator.
        /// </summary>
        private readonly DeferredValue<TradesList>? tradesListObjectCache;
        private IStockInfo tickerInfoData;
        private TickerKey tickerKey;

        protected TickerBase(IBusinessModelState businessModelState, TickerBaseObject tickerBaseObject, IStockInfo tickerInfoData) : base(businessModelState) {
            this.tickerBaseObject = tickerBaseObject;
            // The lazy factories below run only when first accessed, not while the constructor is
            // running.
            TickerInfoData_set(tickerInfoData);
            marketObjectCache = new DeferredValue<Market>(getMarket);
            currencyObjectCache = new DeferredValue<Currency>(getCurrency);
            // The filter is built when Trades is first read. It starts from the trade filter
            // list's current settings and adds a criterion for this ticker's key, so the resulting
            // list is narrowed to this ticker's trades.
            tradesListObjectCache = new DeferredValue<TradesList>(() => {
                PortfolioFilter tradeList = BusinessModelState.TradeFilterList.GetSettings();
                tradeList.AddItem(TradeFilterCriteria.ForTicker(TickerBaseObject.TickerKey));
                return new TradesList(BusinessModelState, TickerBaseObject.CurrencyObject, tradeList);
            });
            // The private setter is used only here, so the key is fixed once the object is
            // constructed.
            TickerKey = tickerBaseObject;
        }

        protected IStockInfo TickerInfoData {
            get => tickerInfoData;
        }

        private void TickerInfoData_set(IStockInfo value) => this.tickerInfoData = value;

        public TickerKey TickerKey {
            get => tickerKey;
            private set => tickerKey = value;
        }

        public TickerBaseObject TickerBaseObject {
            get => tickerBaseObject;
        }

        public Market Market {
            get => marketObjectCache.Value;
        }
        public Currency Currency {
            get => currencyObjectCache.Value;
        }

        public string Symbol {
            get => tickerBaseObject.Symbol;
        }

        public string? Description {
            get => TickerInfoData.Description;
            // Writes pass SetProperty the current getter, a writer into TickerInfoData, the new
            // value and the property name. The other statistic setters below follow the same
            // pattern.
            set => SetProperty(() => Description, val => TickerInfoData.Description = val, value, () => GetPropertyName(() => Description),
                new { Description });
        }

        public double? FiftyTwoWeekLow {
            get => TickerInfoData.FiftyTwoWeekLow;
            set => SetProperty(() => FiftyTwoWeekLow, val => TickerInfoData.FiftyTwoWeekLow = val, value, () => GetPropertyName(() => FiftyTwoWeekLow),
                new { FiftyTwoWeekLow });
        }

        public double? FiftyTwoWeekHigh {
            get => TickerInfoData.FiftyTwoWeekHigh;
            set => SetProperty(() => FiftyTwoWeekHigh, val => TickerInfoData.FiftyTwoWeekHigh = val, value, () => GetPropertyName(() => FiftyTwoWeekHigh),
                new { FiftyTwoWeekHigh });
        }

        public double? FiftyDayAverage {
            get => TickerInfoData.FiftyDayAverage;
            set => SetProperty(() => FiftyDayAverage, val => TickerInfoData.FiftyDayAverage = val, value, () => GetPropertyName(() => FiftyDayAverage),
                new { FiftyDayAverage });
        }

        public double? TwoHundredDayAverage {
            get => TickerInfoData.TwoHundredDayAverage;
            set => SetProperty(() => TwoHundredDayAverage, val => TickerInfoData.TwoHundredDayAverage = val, value, () => GetPropertyName(() => TwoHundredDayAverage),
                new { TwoHundredDayAverage });
        }

        public TradesList Trades {
            get => tradesListObjectCache!.Value;
        }

        /// <summary>
        /// Hands the copy off to the underlying stock-info object, so the copy's type depends on
        /// that object.
        /// </summary>
        public IStockInfo CreateTickerInfoDataCopy() => TickerInfoData.CreateTickerInfoDataCopy();


        public abstract void Update(ITickerSummary readOnlyTickerInfoData);

        /// <summary>
        /// Objects of different subclasses are never equal, even when their keys match.
        /// </summary>
        public override bool Equals(object obj) {
            if ((obj != null) && (GetType() == obj.GetType())) {
                TickerBase other = (TickerBase)obj;
                return tickerBaseObject.TickerKey == other.TickerBaseObject.TickerKey;
            }
            return false;
        }

        /// <summary>
        /// The hash comes from Oid while Equals compares TickerKey, so the two agree only if equal
        /// keys imply equal Oids.
        /// </summary>
        public override int GetHashCode() {
            return TickerBaseObject.Oid.GetHashCode();
        }


        /// <summary>
        /// Rebinds only the cached values that have already been created, so that a thread change
        /// does not trigger a market lookup or a trade query. Currency is not rebound here.
        /// </summary>
        protected override void OnTransitionFromThread(Dispatcher newThreadDispatcher, ConditionalWeakTable<IDispatcherBinding, object> objectsVisited) {
            base.OnTransitionFromThread(newThreadDispatcher, objectsVisited);
            if (marketObjectCache.IsValueCreated()) {
                Market.BindDispatcher(newThreadDispatcher, objectsVisited);
            }
            if (tradesListObjectCache!.IsValueCreated()) {
                Trades.BindDispatcher(newThreadDispatcher, objectsVisited);
            }
        }

        /// <summary>
        /// Market resolution needs the model state, but currency resolution uses only the currency
        /// object.
        /// </summary>
        private Market getMarket() => BusinessModelState.BusinessModelCache.GetMarket(BusinessModelState, TickerBaseObject.MarketObject);
        private Currency getCurrency() => BusinessModelState.BusinessModelCache.GetCurrency(TickerBaseObject.CurrencyObject);

    }
}
