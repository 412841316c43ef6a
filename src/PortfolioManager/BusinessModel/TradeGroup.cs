/*
 * Presents a stored trade group as a business-model object whose currency and trade list are built
 * lazily on first read. The trade list combines the current shared trade-filter settings with a
 * criterion for this group and uses the group's currency. Equality uses the group's type-safe
 * record ID. On a thread transition, the trade list is rebound only once it exists.
 */
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using PortfolioManager.Common;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

namespace PortfolioManager.BusinessModel
{
    public class TradeGroup : BusinessModelMember
    {
        #region Private Members

        private readonly TradeGroupObject _tradeGroupObject;
        private DeferredValue<Currency> _currency;
        private DeferredValue<TradesList> _trades;

        #endregion

        public TradeGroup(IBusinessModelState businessModelState, TradeGroupObject tradeGoupObject) : base(businessModelState)
        {
            _tradeGroupObject = tradeGoupObject;
            initialize();
        }

        /// <summary>
        /// Public and can be called again; each call replaces both deferred values and discards any
        /// currency or trade list already built.
        /// </summary>
        public void initialize()
        {
            _currency = new DeferredValue<Currency>(() => BusinessModelState.BusinessModelCache.GetCurrency(TradeGroupObject.CurrencyObject));
            _trades = new DeferredValue<TradesList>(() =>
            {
                // The group criterion is added to the settings object returned here, and the list
                // is then built in the group's own currency.
                PortfolioFilter tradeFilterList = BusinessModelState.TradeFilterList.GetSettings();
                tradeFilterList.AddItem(TradeFilterCriteria.ForTradeGroup(TradeGroupObject.TypeSafeTradeGroupObjectID));
                return new TradesList(BusinessModelState, TradeGroupObject.CurrencyObject, tradeFilterList);
            }) ;
        }

        #region Public Properties
        public TradeGroupObject TradeGroupObject => _tradeGroupObject;

        public Currency Currency => _currency.Value;

        public string Name => TradeGroupObject.Name;

        /// <summary>
        /// A null, empty or whitespace-only description becomes an empty string, so this property
        /// never returns null.
        /// </summary>
        public string Description => string.IsNullOrWhiteSpace(TradeGroupObject.Description) ? "" : TradeGroupObject.Description;

        public TradeGroupStatusType Status => TradeGroupObject.Status;

        public TradesList Trades => _trades.Value;
        #endregion

        #region Public Methods

        /// <summary>
        /// Equal only for the same runtime type and the same type-safe group ID.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && GetType() == obj.GetType())
            {
                TradeGroup model = (TradeGroup)obj;
                return TradeGroupObject.TypeSafeTradeGroupObjectID == model.TradeGroupObject.TypeSafeTradeGroupObjectID;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return TradeGroupObject.Oid.GetHashCode();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Checks IsValueCreated so that moving threads does not build the trade list just to
        /// rebind it.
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
