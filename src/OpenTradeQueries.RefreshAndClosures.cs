/*
 * Builds the queries, filters and collections behind a user's open trades. BuildOpenTradeQuery
 * turns a filter on close quantities, and optionally on symbols, into a query of the open trades
 * those close quantities belong to. Refresh refreshes only the trade lists that already exist,
 * then raises Refreshed. The nested classes hold a user, flags or a provider in fields, and their
 * methods serve as per-unit-of-work filters, object factories, or the wiring that makes a
 * collection reload whenever ReloadOpenTrades is published.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

public sealed partial class OpenTradeQueries : DataSourceBase
{
    #region static methods

    /// <summary>
    /// closeFilter is read on both paths, so it must be given. The symbol path joins each close
    /// quantity to the SymbolObject with the same ticker symbol and market. It then applies both
    /// filters to the joined row in a single Where and projects to the open trade. No Distinct is
    /// applied, so an open trade with several matching close quantities appears once per match.
    /// </summary>
    private static IQueryable<OpenTradeBaseObject> BuildOpenTradeQuery(UnitOfWork uow, bool inTransaction, Expression<Func<CloseTradeQuantityObject, bool>> closeFilter, Expression<Func<SymbolObject, bool>> symbolFilter)
    {
        var closeQuantities = new XPQuery<CloseTradeQuantityObject>(uow, inTransaction);
        if (symbolFilter != null)
        {
            // Rewrites closeFilter so it reads the joined row. A predicate c => P(c) becomes x =>
            // P(x.CloseQuantity), which lets it be combined by And with the rewritten symbol
            // predicate.
            var closePredicate = ExpressionExtensions.ReplaceParameterWithExpression<Func<CloseTradeQuantityObject, bool>, Func<CloseQuantitySymbol, bool>, Func<CloseQuantitySymbol, CloseTradeQuantityObject>>(
                closeFilter, closeFilter.Parameters[0], x => x.CloseQuantity);
            var symbolPredicate = ExpressionExtensions.ReplaceParameterWithExpression<Func<SymbolObject, bool>, Func<CloseQuantitySymbol, bool>, Func<CloseQuantitySymbol, SymbolObject>>(
                symbolFilter, symbolFilter.Parameters[0], x => x.Symbol);
            var symbols = new XPQuery<SymbolObject>(uow, inTransaction);

            // Both anonymous keys need the same member names and types, so TickerSymbol is renamed
            // to Symbol. The join is inner: close quantities with no matching symbol are dropped.
            return closeQuantities
                .Join(symbols,
                    c => new { c.CloseTradeBaseObject.TickerBaseObject.Symbol, c.CloseTradeBaseObject.TickerBaseObject.MarketObject },
                    s => new { Symbol = s.TickerSymbol, s.MarketObject },
                    (c, s) => new CloseQuantitySymbol { CloseQuantity = c, Symbol = s })
                .Where(ExpressionExtensions.And<CloseQuantitySymbol>(closePredicate, symbolPredicate))
                .Select(x => x.CloseQuantity.OpenTradeQuantityObject.OpenTradeBaseObject);
        }

        return closeQuantities
            .Where(closeFilter)
            .Select(c => c.OpenTradeQuantityObject.OpenTradeBaseObject);
    }

    /// <summary>
    /// Deletes all open trades that are not assigned to an account.
    /// </summary>
    public static void DeleteOrphanedOpenTrades()
    {
        using (var uow = new UnitOfWork())
        {
            // Selects trades whose AccountObject is null, whichever user owns them.
            var openTrades = from o in new XPQuery<OpenTradeBaseObject>(uow)
                             where o.AccountObject == null
                             select o;

            // Materializes the query and marks every result as deleted. Nothing is written until
            // CommitChanges, so leaving the using block earlier discards the deletions.
            uow.Delete(openTrades.ToList());
            uow.CommitChanges();
        }
    }
    #endregion

    #region public methods

    /// <summary>
    /// Publishes the message to every subscriber, this source's own reload included.
    /// </summary>
    internal void SendMessage(Views.MessageType messageType)
    {
        MessageManager.GetInstance().Publish(messageType);
    }

    /// <summary>
    /// Lists that were never created are skipped, so a refresh does not force a lazy load.
    /// Refreshed is raised either way.
    /// </summary>
    public override void Refresh()
    {
        if (ProcessedOpenTrades.IsValueCreated())
            GetAllOpenTrades().Refresh();
        if (PendingTrades.IsValueCreated())
            PendingTrades.Value.Refresh();
        if (ForexTrades.IsValueCreated())
            ForexTrades.Value.Refresh();
        if (ShareMarginTrades.IsValueCreated())
            ShareMarginTrades.Value.Refresh();
        RaiseRefreshed(this, EventArgs.Empty);
    }

    #endregion

    private sealed class OpenTradeFilterContext
    {
        public UserObject User;

        internal CriteriaOperator BuildUserFilter(UnitOfWork uow)
        {
            var query = new XPQuery<OpenTradeBaseObject>(uow);
            // Converts the lambda into a CriteriaOperator. User is first fetched into this unit of
            // work's session so the comparison uses an object from the same session. Trades with
            // pending income are excluded.
            return query.TransformExpression(o => o.UserObject == DataSourceBase.GetObjectInSession(uow, User)
                                                  && o.IsIncomePending == false);
        }
    }

    private sealed class OpenTradeLoader
    {
        public IDataSession Provider;
        public UserObject User;
        public bool IsPending;
        public Func<UnitOfWork, XPQuery<OpenTradeBaseObject>, IQueryable<OpenTradeBaseObject>> CachedQuery;

        /// <summary>
        /// Each call creates a new unit of work and a list bound to it, and the caller owns both.
        /// On the first call CachedQuery falls back to BuildPendingFilter and keeps it for later
        /// calls. ForceReload loads the rows before the list is returned.
        /// </summary>
        internal UnitOfWorkObjectList<OpenTradeBaseObject> GetOpenTrades()
        {
            var uow = Provider.CreateUnitOfWork();
            if (CachedQuery == null)
                CachedQuery = BuildPendingFilter;
            var list = new UnitOfWorkObjectList<OpenTradeBaseObject>(uow, CachedQuery);
            list.ForceReload();
            return list;
        }

        internal IQueryable<OpenTradeBaseObject> BuildPendingFilter(UnitOfWork uow, XPQuery<OpenTradeBaseObject> query)
        {
            // IsPending picks either the pending or the processed trades of the user. Trades with
            // pending income are left out of both.
            return query.Where(o => o.UserObject == DataSourceBase.GetObjectInSession(uow, User)
                                    && o.IsIncomePending == false
                                    && o.IsPending == IsPending);
        }
    }

    private sealed class ForexTradeFactory
    {
        public UserObject User;

        /// <summary>
        /// args is ignored. The trade is created in the caller's unit of work and initialized for
        /// User.
        /// </summary>
        internal OpenTradeBaseObject CreateOpenFuturesTrade(UnitOfWork uow, object[] args)
        {
            var trade = new OpenFuturesTradeObject(uow);
            InitializeOpenTrade(uow, User, trade);
            return trade;
        }
    }

    private sealed class ReloadContext
    {
        public IDataSession Provider;
        public Func<UnitOfWork, CriteriaOperator> Filter;
        public Tuple<Type, ObjectFactory<OpenTradeBaseObject>>[] TypeMappings;
        public OpenTradeQueries Parent;

        internal void Reload()
        {
            // The message also reaches the collection that BuildCollection registered with
            // WatchCollection, so that collection reloads too.
            Parent.SendMessage(Views.MessageType.ReloadOpenTrades);
        }

        /// <summary>
        /// The user's open trades; new objects of each mapped type come from its factory, and the
        /// collection reloads when ReloadOpenTrades is published.
        /// </summary>
        internal IObjectCollection<OpenTradeBaseObject> BuildCollection()
        {
            var openTrades = Provider.GetCollection<OpenTradeBaseObject>(Filter);
            // Each mapping pairs a trade type with the factory that creates new objects of that
            // type in this collection.
            foreach (var typeMapping in TypeMappings)
                openTrades.RegisterCollection(typeMapping.Item1, typeMapping.Item2);
            Parent.WatchCollection(openTrades, Views.MessageType.ReloadOpenTrades);
            return openTrades;
        }
    }

    private sealed class ForexTradeFactoryContext
    {
        public UserObject User;

        /// <summary>
        /// args is ignored. A new forex trade is created in the given unit of work and initialized
        /// for User.
        /// </summary>
        internal OpenTradeBaseObject CreateOpenForexTrade(UnitOfWork uow, object[] args)
        {
            var trade = new OpenForexTradeObject(uow);
            InitializeOpenTrade(uow, User, trade);
            return trade;
        }
    }

    private sealed class ShareMarginTradeFactory
    {
        public UserObject User;

        /// <summary>
        /// args is ignored. A new share-margin trade is created in the given unit of work and
        /// initialized for User.
        /// </summary>
        internal OpenTradeBaseObject CreateOpenShareMarginTrade(UnitOfWork uow, object[] args)
        {
            var trade = new OpenShareMarginTradeObject(uow);
            InitializeOpenTrade(uow, User, trade);
            return trade;
        }
    }

    private sealed class IncomeFilterBuilder
    {
        public UserObject User;
        public IncomeBaseObject Income;

        internal CriteriaOperator BuildIncomeFilter(UnitOfWork uow)
        {
            // The criteria text comes from a resource lookup. It is parsed with two positional
            // parameters, the user and the income, each taken from this unit of work's session.
            string criteria = ResourceStrings.Lookup(-467429560);
            return CriteriaOperator.Parse(criteria,
                DataSourceBase.GetObjectInSession(uow, User),
                DataSourceBase.GetObjectInSession(uow, Income));
        }
    }

    private sealed partial class IncomeFilterContext
    {
        public UserObject User;
        public IncomeBaseObject Income;
        public bool IncomePending;
        public IDataSession Provider;
        public Func<UnitOfWork, CriteriaOperator> CriteriaCache;
    }
}
