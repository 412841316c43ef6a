/*
 * Exposes the trade expense formulas of one brokerage formula as a sorted, lazily loaded
 * collection. The constructor only builds the deferred loader. The first GetTrades call queries
 * the session for matching items, registers a factory for new ones and sorts them. The query,
 * child-source and reordering helpers all go through GetTrades, and Refresh reloads only a
 * collection that already exists.
 */
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;
using System;
using System.ComponentModel;

public sealed class TradeExpenseByBrokerage : DataSourceBase {

    /// <summary>
    /// Created on first access, so constructing the data source runs no query.
    /// </summary>
    private readonly DeferredValue<IObjectCollection<TradeExpenseFormulaObject>> tradeExpenseFormulaObjects;

    public TradeExpenseByBrokerage(IDataSession session, bool enablesearch, BrokerageFormulaObject brokerageFormulaObject) : base(session, enablesearch) {
        tradeExpenseFormulaObjects = Initialise(session, brokerageFormulaObject);
    }

    private static ObjectListFactory<TradeExpenseFormulaObject> SortingCollection(BrokerageFormulaObject brokerageFormulaObject) {
        // Each new item links to the brokerage resolved in the creating unit of work, not the
        // caller's instance. It takes its Order from GetNextOrder over the current list.
        var sortingCollection = new ObjectListFactory<TradeExpenseFormulaObject>((_, list, keys) => new TradeExpenseFormulaObject(_) { BrokerageFormulaObject = GetObjectInSession(_, brokerageFormulaObject), Order = DisplayOrderHelper.GetNextOrder(list) });
        return sortingCollection;
    }

    private DeferredValue<IObjectCollection<TradeExpenseFormulaObject>> Initialise(IDataSession session, BrokerageFormulaObject brokerageFormulaObject) {
        var lazy = new DeferredValue<IObjectCollection<TradeExpenseFormulaObject>>(() => {
            // The brokerage is resolved inside each unit of work, so the filter compares objects
            // from the same session.
            var dataSource = session.GetCollection<TradeExpenseFormulaObject>(unitOfWork => new XPQuery<TradeExpenseFormulaObject>(unitOfWork).TransformExpression(c => c.BrokerageFormulaObject == GetObjectInSession(unitOfWork, brokerageFormulaObject)));
            dataSource.RegisterCollection(typeof(TradeExpenseFormulaObject), SortingCollection(brokerageFormulaObject));
            // Sorts ascending by a property whose name comes from the resource table rather than a
            // literal.
            dataSource.Sort(ResourceStrings.Lookup(-467430495), ListSortDirection.Ascending);
            return dataSource;
        });
        return lazy;
    }

    public IObjectCollection<TradeExpenseFormulaObject> GetTrades() {
        var xpCollection = tradeExpenseFormulaObjects.Value;
        return xpCollection;
    }

    public IObjectSet<TradeExpenseFormulaObject> GetTradeList() {
        var unitOfWork = GetDataSession();
        // Calling GetTrades forces the lazy load before the query is built in the current data
        // session.
        var withEvaluationParameters = unitOfWork.CreateQuery<TradeExpenseFormulaObject>(GetTrades());
        return withEvaluationParameters;
    }

    public IModelSource<TradeExpenseFormulaObject, TradeExpenseFormulaObject> LinkTradeExpense(TradeExpenseFormulaObject tradeExpenseFormulaObject) {
        var unitOfWork = GetDataSession();
        var withEvaluationParameters = GetTrades();
        var link = unitOfWork.GetChildSource<TradeExpenseFormulaObject, TradeExpenseFormulaObject>(withEvaluationParameters, tradeExpenseFormulaObject);
        return link;
    }

    public IReadOnlyModelCollection<TradeExpenseFormulaObject, TradeExpenseFormulaObject> LinkTradeExpenseSeries(TradeExpenseFormulaObject tradeExpenseFormulaObject) {
        var unitOfWork = GetDataSession();
        var withEvaluationParameters = GetTrades();
        var series = unitOfWork.GetChildCollection<TradeExpenseFormulaObject, TradeExpenseFormulaObject>(withEvaluationParameters, tradeExpenseFormulaObject);
        return series;
    }

    public void AddTradeExpense(TradeExpenseFormulaObject tradeExpenseFormulaObject) {
        // Moves the given item up in the display order of the loaded collection.
        DisplayOrderHelper.MoveUp(GetTrades(), tradeExpenseFormulaObject);
    }

    public void RemoveTradeExpense(TradeExpenseFormulaObject tradeExpenseFormulaObject) {
        // Moves the given item down in the display order of the loaded collection.
        DisplayOrderHelper.MoveDown(GetTrades(), tradeExpenseFormulaObject);
    }

    public override void Refresh() {
        // Checking IsValueCreated avoids forcing the first load just to refresh it; the Refreshed
        // event is raised either way.
        if (tradeExpenseFormulaObjects.IsValueCreated()) GetTrades().Refresh();
        RaiseRefreshed(this, EventArgs.Empty);
    }
}
