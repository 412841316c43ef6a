/*
 * Presents a stored trade group union as a business-model object whose currency, member trade
 * groups and trade list are each built lazily on first read. The member groups come from the union
 * record's group objects. The trade list combines the current shared trade-filter settings with a
 * criterion for this union and uses the union's currency. Equality uses the union's type-safe
 * record ID. On a thread transition, only a trade list that has already been created is rebound.
 */
using System.Windows.Threading;
using PortfolioManager.Common;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using System.Runtime.CompilerServices;

namespace PortfolioManager.BusinessModel
{
    public class TradeGroupUnion : BusinessModelMember
    {
        #region Private Members
        private readonly TradeGroupUnionObject _tradeGroupUnionObject;
        private DeferredValue<Currency> _currency;
        private DeferredValue<TradeGroupCollection> _tradeGroups;
        private DeferredValue<TradesList> _trades;
        #endregion

        public TradeGroupUnion(IBusinessModelState businessModelState, TradeGroupUnionObject tradeGoupUnionObject) : base(businessModelState)
        {
            _tradeGroupUnionObject = tradeGoupUnionObject;
            initialize();
        }

        /// <summary>
        /// Public and can be called again; each call replaces all three deferred values and
        /// discards anything already built from them.
        /// </summary>
        public void initialize()
        {
            _currency = new DeferredValue<Currency>(() => BusinessModelState.BusinessModelCache.GetCurrency(TradeGroupUnionObject.CurrencyObject));
            // A new collection is built from the record's group objects the first time TradeGroups
            // is read.
            _tradeGroups = new DeferredValue<TradeGroupCollection>(() => new TradeGroupCollection(BusinessModelState, TradeGroupUnionObject.TradeGroupObjects));
            _trades = new DeferredValue<TradesList>(() =>
            {
                PortfolioFilter tradeFilterList = BusinessModelState.TradeFilterList.GetSettings();
                // The union criterion is added to the settings object returned by GetSettings
                // before the list is built.
                tradeFilterList.AddItem(TradeFilterCriteria.ForTradeGroupUnion(TradeGroupUnionObject.TypeSafeTradeGroupUnionObjectID));
                return new TradesList(BusinessModelState, TradeGroupUnionObject.CurrencyObject, tradeFilterList);
            });

        }

        #region Public Properties
        public TradeGroupUnionObject TradeGroupUnionObject => _tradeGroupUnionObject;

        public Currency Currency => _currency.Value;

        public string Name => TradeGroupUnionObject.Name;

        /// <summary>
        /// A null, empty or whitespace-only description becomes an empty string, so this property
        /// never returns null.
        /// </summary>
        public string Description => string.IsNullOrWhiteSpace(TradeGroupUnionObject.Description) ? "" : TradeGroupUnionObject.Description;

        public TradeGroupUnionStatusType Status => TradeGroupUnionObject.Status;

        public TradeGroupCollection TradeGroups => _tradeGroups.Value;
        public TradesList Trades => _trades.Value;
        #endregion

        #region Public Methods

        /// <summary>
        /// Equal only for the same runtime type and the same type-safe union ID.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && GetType() == obj.GetType())
            {
                TradeGroupUnion model = (TradeGroupUnion)obj;
                return TradeGroupUnionObject.TypeSafeTradeGroupUnionObjectID == model.TradeGroupUnionObject.TypeSafeTradeGroupUnionObjectID;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return TradeGroupUnionObject.Oid.GetHashCode();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Rebinds the trade list only if it has already been created, so moving threads never
        /// forces its construction.
        /// </summary>
        protected override void OnTransitionFromThread(Dispatcher newThreadDispatcher, ConditionalWeakTable<IDispatcherBinding, object> objectsVisited)
        {
            base.OnTransitionFromThread(newThreadDispatcher, objectsVisited);

            if (_trades.IsValueCreated())
            {
                Trades.BindDispatcher(newThreadDispatcher, objectsVisited);
            }
        }
        #endregion
    }
}
