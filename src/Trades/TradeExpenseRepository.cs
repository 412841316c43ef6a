using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Views;

/// <summary>
/// Supplies trade expenses from one session: either all of a user's expenses, with the pending
/// ones (imported but not yet confirmed) as a filtered view, or the expenses of one open or close
/// trade, where a new expense is created already attached to that trade.
/// </summary>
public sealed class TradeExpenseRepository : DataSourceBase
{
    private readonly DeferredValue<IObjectCollection<TradeExpenseObject>> _tradeExpenses;
    private readonly DeferredValue<FilteredBindingList<TradeExpenseObject>> _pendingTradeExpenses;

    public TradeExpenseRepository(IDataSession parent, bool readOnly, UserObject userObject) : base(parent, readOnly)
    {
        _tradeExpenses = new DeferredValue<IObjectCollection<TradeExpenseObject>>(() =>
        {
            var dataSource = parent.GetCollection<TradeExpenseObject>(u => new XPQuery<TradeExpenseObject>(u).TransformExpression(e => e.UserObject == DataSourceBase.GetObjectInSession(u, userObject)));
            WatchCollection(dataSource, new[] { Views.MessageType.ReloadTradeExpenses });
            return dataSource;
        });
        _pendingTradeExpenses = new DeferredValue<FilteredBindingList<TradeExpenseObject>>(() => new FilteredBindingList<TradeExpenseObject>(e => e.IsPending, TradeExpensesSession.DatabaseModelObjectCollection));

        SubscribeReload(Views.MessageType.ReloadTradeExpenses);
    }

    public TradeExpenseRepository(IDataSession parent, bool readOnly, OpenTradeBaseObject openTrade)
        : this(parent, readOnly, u => new XPQuery<TradeExpenseObject>(u).TransformExpression(e => e.OpenTradeBaseObject == DataSourceBase.GetObjectInSession(u, openTrade)),
            (s, a) => new TradeExpenseObject(s) { UserObject = DataSourceBase.GetObjectInSession(s, openTrade.UserObject), OpenTradeBaseObject = DataSourceBase.GetObjectInSession(s, openTrade), TradeExpenseOwnerType = TradeExpenseOwnerType.OpenTrade })
    {
    }

    public TradeExpenseRepository(IDataSession parent, bool readOnly, CloseTradeBaseObject closeTrade)
        : this(parent, readOnly, u => new XPQuery<TradeExpenseObject>(u).TransformExpression(e => e.CloseTradeBaseObject == DataSourceBase.GetObjectInSession(u, closeTrade)),
            (s, a) => new TradeExpenseObject(s) { UserObject = DataSourceBase.GetObjectInSession(s, closeTrade.UserObject), CloseTradeBaseObject = DataSourceBase.GetObjectInSession(s, closeTrade), TradeExpenseOwnerType = TradeExpenseOwnerType.CloseTrade })
    {
    }

    private TradeExpenseRepository(IDataSession parent, bool readOnly, Func<UnitOfWork, CriteriaOperator> criteria, Func<UnitOfWork, object[], TradeExpenseObject> create) : base(parent, readOnly)
    {
        _tradeExpenses = new DeferredValue<IObjectCollection<TradeExpenseObject>>(() =>
        {
            var dataSource = parent.GetCollection<TradeExpenseObject>(criteria);
            // An expense added through this collection belongs to the trade it was opened for.
            dataSource.RegisterCollection(typeof(TradeExpenseObject), new ObjectFactory<TradeExpenseObject>(create));
            return dataSource;
        });
        _pendingTradeExpenses = new DeferredValue<FilteredBindingList<TradeExpenseObject>>(() => new FilteredBindingList<TradeExpenseObject>(e => e.IsPending, TradeExpensesSession.DatabaseModelObjectCollection));
    }

    public IObjectCollection<TradeExpenseObject> TradeExpensesSession => _tradeExpenses.Value;

    /// <summary>
    /// The expenses still waiting for confirmation.
    /// </summary>
    public ReadOnlyCustomBindingList<TradeExpenseObject> GetPendingTradeExpenses() => _pendingTradeExpenses.Value.GetFilteredView();

    public IEnumerable<TradeExpenseObject> GetItems() => GetPendingTradeExpenses();

    /// <summary>
    /// The confirmed expenses booked on the account within the date range, as the account history
    /// lists them; a pending expense is not booked yet.
    /// </summary>
    public static IEnumerable<TradeExpenseObject> GetTradeExpenseObjectsFromAccountByDate(bool inTransaction, AccountObject account, IDateRange dateRange)
    {
        return new XPQuery<TradeExpenseObject>(account.Session, inTransaction)
            .Where(e => e.AccountObject == account && e.IsPending == false)
            .AsEnumerable()
            .Where(e => dateRange.IsDateAllowed(e.TransactionDateTime));
    }

    public override void Refresh()
    {
        // A refresh never forces the first load.
        if (_tradeExpenses.IsValueCreated())
        {
            TradeExpensesSession.Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
