/*
 * Builds filtered, freshly loaded lists of open trades for a user and creates new share trades,
 * including income reinvestments, each inside a unit of work it is handed. Filters either parse a
 * criteria string with placeholders filled by session-local objects or apply a LINQ predicate.
 * Each filter is created on first use and cached in a field, so later calls reuse it. The many
 * small holder classes only carry captured values (user, ticker, dates, IDs) for lambdas defined
 * elsewhere in the partial class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed partial class OpenTradeQueries : DataSourceBase
{
    private sealed partial class IncomeFilterContext
    {
        /// <summary>
        /// Each call opens a new unit of work from Provider, so every returned list has its own
        /// session and objects are not shared between calls.
        /// </summary>
        internal UnitOfWorkObjectList<OpenTradeBaseObject> BuildOpenTradeQuery()
        {
            // The factory is stored in CriteriaCache on the first call and reused afterwards. It
            // reads User, Income and IncomePending when it runs, not when it is cached, so the
            // criteria always reflect the current field values. User and Income are first mapped
            // into the list's session, so the placeholders point at objects of that unit of work.
            // CriteriaOperator.Parse fills the placeholders by position, so the order of these
            // three arguments must match the parsed string.
            var criteria = CriteriaCache ?? (CriteriaCache = session => CriteriaOperator.Parse(ResourceStrings.GetMessage(-467430154),
                DataSourceBase.GetObjectInSession(session, User),
                DataSourceBase.GetObjectInSession(session, Income),
                IncomePending));

            var openTrades = new UnitOfWorkObjectList<OpenTradeBaseObject>(Provider.CreateUnitOfWork(), criteria);
            // ForceReload is called before the list is returned, so the caller does not trigger
            // the first load itself.
            openTrades.ForceReload();
            return openTrades;
        }
    }

    /// <summary>
    /// Holds the owning user for a factory that creates new plain share trades in a given unit of
    /// work.
    /// </summary>
    private sealed class ShareTradeHolder
    {
        public UserObject User;

        /// <summary>
        /// The unit of work / object[] signature fits a factory delegate, but args is not read. The
        /// object is created in unitOfWork, and InitializeOpenTrade receives the same session, so
        /// all references set on the new trade stay in one session.
        /// </summary>
        internal OpenTradeBaseObject CreateShareTrade(UnitOfWork unitOfWork, object[] args)
        {
            var shareTradeObject = new OpenShareTradeObject(unitOfWork);
            OpenTradeQueries.InitializeOpenTrade(unitOfWork, User, shareTradeObject);
            shareTradeObject.OpenShareTradeTransactionType = OpenShareTradeTransactionType.Trade;
            return shareTradeObject;
        }
    }

    /// <summary>
    /// Lists a user's open trades that have no pending income and no sold status, using a LINQ
    /// filter instead of a criteria string.
    /// </summary>
    private sealed class OpenTradeQueryBuilder
    {
        public IDataSession Provider;
        public UserObject User;
        public Func<UnitOfWork, XPQuery<OpenTradeBaseObject>, IQueryable<OpenTradeBaseObject>> QueryCache;

        internal UnitOfWorkObjectList<OpenTradeBaseObject> GetOpenTrades()
        {
            var unitOfWork = Provider.CreateUnitOfWork();
            // FilterOpenTrades is cached as a delegate on the first call. Each later list passes
            // its own unit of work to it.
            var filter = QueryCache ?? (QueryCache = FilterOpenTrades);

            var openTrades = new UnitOfWorkObjectList<OpenTradeBaseObject>(unitOfWork, filter);
            openTrades.ForceReload();
            return openTrades;
        }

        /// <summary>
        /// A new QueryContext is created for each call, so the predicate reads the Session of that
        /// call and never a session from an earlier query.
        /// </summary>
        internal IQueryable<OpenTradeBaseObject> FilterOpenTrades(UnitOfWork unitOfWork, XPQuery<OpenTradeBaseObject> query)
        {
            var context = new QueryContext();
            context.Owner = this;
            context.Session = unitOfWork;

            // All three conditions must hold: the user matches the session-local copy of User,
            // income is not pending, and the current quantity record has SoldStatus None, meaning
            // nothing of it has been sold yet.
            return query.Where(controlOpenTradeObject
                => controlOpenTradeObject.UserObject == DataSourceBase.GetObjectInSession(context.Session, User) &&
                   controlOpenTradeObject.IsIncomePending == false &&
                   controlOpenTradeObject.CurrentOpenTradeQuantityObject.SoldStatus == OpenTradeSoldStatus.None);
        }
    }

    /// <summary>
    /// Like IncomeFilterContext, but the third placeholder is fixed to OpenTradeSoldStatus.None
    /// instead of a pending flag.
    /// </summary>
    private sealed class IncomeOpenTradeFilter
    {
        public UserObject User;
        public IncomeBaseObject IncomeBase;
        public IDataSession Provider;
        public Func<UnitOfWork, CriteriaOperator> CriteriaCache;

        internal UnitOfWorkObjectList<OpenTradeBaseObject> GetIncomeOpenTrades()
        {
            // The factory is cached on the first call. User and IncomeBase are mapped into the
            // session it receives, so the criteria refer to objects of that list's unit of work,
            // and the placeholder order must match the parsed string.
            var criteria = CriteriaCache ?? (CriteriaCache = session => CriteriaOperator.Parse(ResourceStrings.GetMessage(-467429620),
                DataSourceBase.GetObjectInSession(session, User),
                DataSourceBase.GetObjectInSession(session, IncomeBase),
                OpenTradeSoldStatus.None));

            var openTrades = new UnitOfWorkObjectList<OpenTradeBaseObject>(Provider.CreateUnitOfWork(), criteria);
            openTrades.ForceReload();
            return openTrades;
        }
    }

    /// <summary>
    /// Holds the income record and its owner so that a share trade can be created later as a
    /// reinvestment of that income.
    /// </summary>
    private sealed class IncomeReinvestmentFactory
    {
        public IncomeBaseObject IncomeBase;
        public UserObject Owner;

        internal OpenTradeBaseObject CreateIncomeReinvestment(UnitOfWork unitOfWork, object[] args)
        {
            var shareTradeObject = new OpenShareTradeObject(unitOfWork);
            // The income is loaded into unitOfWork so the ticker, currency and income references
            // assigned below all belong to the same session as the new trade.
            var incomeBaseObject = DataSourceBase.GetObjectInSession(unitOfWork, IncomeBase);
            OpenTradeQueries.InitializeOpenTrade(unitOfWork, Owner, shareTradeObject);
            shareTradeObject.OpenShareTradeTransactionType = OpenShareTradeTransactionType.IncomeReinvestment;
            shareTradeObject.IncomeBaseObject = incomeBaseObject;
            // The ticker and the source currency both come from the income's stock ticker. If
            // StockTickerObject is null, this line throws a NullReferenceException.
            shareTradeObject.TickerBaseObject = incomeBaseObject.StockTickerObject;
            shareTradeObject.CurrencyConversionRateObject.SourceCurrencyObject = incomeBaseObject.StockTickerObject.CurrencyObject;
            return shareTradeObject;
        }
    }

    /// <summary>
    /// Shares one stateless Instance; its static delegate fields can hold delegates created from
    /// the instance methods so they are allocated once.
    /// </summary>
    [Serializable]
    private sealed class CachedDelegates
    {
        public static Action<string> ErrorHandler;
        public static Func<OpenTradeQuantityObject, IList<CloseTradeQuantityObject>> CloseQuantitiesOf;
        public static Func<ResultList<CloseTradeQuantityObject>, IList<CloseTradeQuantityObject>, ResultList<CloseTradeQuantityObject>> AppendCloseQuantities;
        public static Func<CloseTradeQuantityObject, CloseTradeBaseObject> CloseBaseOf;
        public static Func<CloseTradeBaseObject, bool> IsCloseBaseActive;
        public static Func<OpenTradeQuantityObject, int> OpenOrderSelector;
        public static Func<OpenTradeQuantityObject, DateTime> OpenEffectiveDateSelector;
        public static Func<CloseTradeQuantityObject, decimal> CloseQuantitySelector;
        public static Func<OpenTradeBaseObject, long> OpenOidSelector;
        public static Func<OpenTradeBaseObject, long> OpenOidAlternateSelector;
        public static readonly CachedDelegates Instance = new CachedDelegates();

        /// <summary>
        /// The message argument is not passed on; the exception is thrown with its default text.
        /// </summary>
        internal void ThrowNotSupported(string message)
        {
            throw new NotSupportedException();
        }

        internal CloseTradeBaseObject GetCloseBase(CloseTradeQuantityObject closeTradeQuantityObject)
        {
            return closeTradeQuantityObject.CloseTradeBaseObject;
        }

        internal int GetOrder(OpenTradeQuantityObject openTradeQuantityObject)
        {
            return openTradeQuantityObject.Order;
        }

        internal DateTime GetEffectiveDate(OpenTradeQuantityObject openTradeQuantityObject)
        {
            return openTradeQuantityObject.EffectiveDateTime;
        }

        internal decimal GetQuantity(CloseTradeQuantityObject closeTradeQuantityObject)
        {
            return closeTradeQuantityObject.Quantity;
        }

        internal long GetOpenOid(OpenTradeBaseObject openTradeObject)
        {
            return openTradeObject.Oid;
        }

        /// <summary>
        /// Returns the same Oid as GetOpenOid. Having two selectors lets each delegate field get
        /// its own method.
        /// </summary>
        internal long GetOpenOidKey(OpenTradeBaseObject openTradeObject)
        {
            return openTradeObject.Oid;
        }
    }

    /// <summary>
    /// Compares only calendar dates against Cutoff, so time of day is ignored on both sides.
    /// </summary>
    private sealed class DateBeforeCutoffFilter
    {
        public DateTime Cutoff;
        public Func<OpenTradeQuantityObject, bool> OpenBeforeCutoff;
        public Func<CloseTradeQuantityObject, bool> CloseBeforeCutoff;

        internal bool IsOpenBeforeCutoff(OpenTradeQuantityObject openTradeQuantityObject)
        {
            // The test is strictly before: with a cutoff at 10:00, a trade at 23:00 on the
            // previous day passes, but one at 08:00 on the same day does not, because both dates
            // are equal.
            return openTradeQuantityObject.EffectiveDateTime.Date < Cutoff.Date;
        }

        internal bool IsCloseBeforeCutoff(CloseTradeQuantityObject closeTradeQuantityObject)
        {
            // Uses the transaction date of the parent close trade, not a date on the quantity
            // record. A null CloseTradeBaseObject throws here.
            return closeTradeQuantityObject.CloseTradeBaseObject.TransactionDateTime.Date < Cutoff.Date;
        }
    }

    /// <summary>
    /// Holds one shared Instance for each closed type T, so every T derived from
    /// OpenTradeBaseObject gets its own instance.
    /// </summary>
    [Serializable]
    private sealed class TypedInstanceHolder<T> where T : OpenTradeBaseObject
    {
        public static readonly TypedInstanceHolder<T> Instance = new TypedInstanceHolder<T>();
    }

    private sealed class PositionHolder
    {
        public PositionType Position;
    }

    private sealed class TradeFilterContext
    {
        public UserObject User;
        public TickerBaseObject Ticker;
        public PositionType Position;
    }

    private sealed class FuturesTradeHolder
    {
        public OpenFuturesTradeObject OpenFutures;
    }

    private sealed class SessionSelector
    {
        public UnitOfWork Session;
        public OpenTradeLoader Selector;
    }

    private sealed class ForexTradeHolder
    {
        public OpenForexTradeObject OpenForex;
    }

    private sealed class CloseQuantitySymbol
    {
        public CloseTradeQuantityObject CloseQuantity;
        public SymbolObject Symbol;
    }

    private sealed class PositionTypeClosure
    {
        public PositionType Position;
    }

    private sealed class OpenTradeHolder
    {
        public OpenTradeBaseObject OpenTrade;
    }

    /// <summary>
    /// Created fresh for each FilterOpenTrades call to carry that call's unit of work and the
    /// builder that owns it into the predicate.
    /// </summary>
    private sealed class QueryContext
    {
        public UnitOfWork Session;
        public OpenTradeQueryBuilder Owner;
    }

    private sealed class DateRangeScope
    {
        public DateTime? From;
        public DateTime? To;
    }

    private sealed class UserFilterContext
    {
        public UserObject User;
    }

    private sealed class UserScope
    {
        public UserObject User;
    }

    private sealed class UserTickerHolder
    {
        public UserObject User;
        public TickerBaseObject Ticker;
    }

    private sealed class JoinedTradeSymbol
    {
        public OpenTradeBaseObject OpenTrade;
        public SymbolObject Symbol;
    }

    private sealed class CloseDateRangeContext
    {
        public DateTime? From;
        public DateTime? To;
    }

    private sealed class UserDateTickerHolder
    {
        public UserObject User;
        public DateTime Date;
        public TickerBaseObject Ticker;
    }

    private sealed class CloseTradeHolder
    {
        public CloseTradeBaseObject CloseTrade;
    }

    private sealed class DateRangeBounds
    {
        public DateTime? From;
        public DateTime? To;
    }

    private sealed class CriteriaContext
    {
        public UnitOfWork Session;
        public OpenTradeFilterContext TradeSet;
    }

    private sealed class TickerKeyClosure
    {
        public TickerKey Key;
    }

    private sealed class UserDateHolder
    {
        public UserObject User;
        public DateTime Date;
    }

    /// <summary>
    /// Carries user and ticker keys by ID instead of persistent objects, together with a flag and a
    /// timestamp.
    /// </summary>
    private sealed class UserDateTickerFlag
    {
        public TypeSafeObjectID<UserObject> UserId;
        public bool Flag;
        public TickerKey TickerRef;
        public DateTime Timestamp;
    }

    private sealed class WatchListHolder
    {
        public TypeSafeObjectID<WatchListObject> WatchListId;
    }

    /// <summary>
    /// Carries type-safe IDs for the user and the stock ticker, with a flag and a point in time.
    /// </summary>
    private sealed class UserStockDateHolder
    {
        public TypeSafeObjectID<UserObject> UserId;
        public bool Flag;
        public TypeSafeObjectID<StockTickerObject> StockTickerId;
        public DateTime Moment;
    }

    private sealed class TradeGroupHolder
    {
        public TypeSafeObjectID<TradeGroupObject> TradeGroupId;
    }

    private sealed class OpenForexHolder
    {
        public OpenForexTradeObject OpenForex;
    }

    private sealed class CloseUserFilterContext
    {
        public UserObject User;
    }

    private sealed class TradeGroupUnionHolder
    {
        public TypeSafeObjectID<TradeGroupUnionObject> TradeGroupUnionId;
    }

    private sealed class UserScope2
    {
        public UserObject User;
    }

    /// <summary>
    /// Pairs an account with a date range snapshot for a query that needs both.
    /// </summary>
    private sealed class AccountScope
    {
        public AccountObject Account;
        public IDateRange Snapshot;
    }

    private sealed class TickerClosure
    {
        public TickerKey Key;
    }

    private sealed class OpenFuturesHolder
    {
        public OpenFuturesTradeObject OpenFutures;
    }
}
