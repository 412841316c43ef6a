/*
 * Aggregates a filterable list of income items into totals in one base currency: net income,
 * reinvested amount, reinvested profit or loss, paid-out amount, and average yield on cost per
 * year. Each total lives in a DeferredValue built from three delegates: a calculation, an optional
 * prefetch of related database collections, and a trigger setup that subscribes to item property
 * changes. When a watched property changes, the matching SetChanged method calls Reset on that
 * DeferredValue. Each money total converts every item's amount into the base currency at the
 * item's payment date and sums the results. SetDateRange narrows the items by payment date through
 * a filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using DevExpress.Xpo;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public abstract class IncomeSummary<T> : FilterableBusinessModelList<T> where T : IncomeModel
{
    #region private
    private readonly Currency _currency;
    private readonly DeferredValue<PortfolioManager.BusinessModel.Money> _totalNetIncomeAmount;
    private readonly DeferredValue<PortfolioManager.BusinessModel.Money> _totalReinvested;
    private readonly DeferredValue<PortfolioManager.BusinessModel.Money> _totalReinvestedProfitLoss;
    private readonly DeferredValue<PortfolioManager.BusinessModel.Money> _totalPayedOut;
    private readonly DeferredValue<IReadOnlyDictionary<int, decimal>> _averageYieldOnCostByYear;
    #endregion

    #region constructor
    protected IncomeSummary(IBusinessModelState state, CurrencyObject currencyObject, IEnumerable<T> tradeObjects)
        : base(state)
    {
        // The base currency is resolved once through the model cache and is read as BaseCurrency
        // by every money calculation.
        this._currency = state.BusinessModelCache.GetCurrency(currencyObject);

        AddBusinessModelRange(tradeObjects);

        // Net income passes null for the prefetch delegate, because its calculation reads only
        // NetIncomeAmount on each item.
        this._totalNetIncomeAmount = new DeferredValue<PortfolioManager.BusinessModel.Money>(CalculateTotalNetIncomeAmount, null, SetupTotalNetIncomeAmountChangedTriggers);
        this._totalReinvested = new DeferredValue<PortfolioManager.BusinessModel.Money>(CalculateTotalReinvested, PrefetchTotalReinvested, SetupTotalReinvestedChangedTriggers);
        this._totalReinvestedProfitLoss = new DeferredValue<PortfolioManager.BusinessModel.Money>(CalculateTotalReinvestedProfitLoss, PrefetchTotalReinvestedProfitLoss, SetupTotalReinvestedProfitLossChangedTriggers);
        this._totalPayedOut = new DeferredValue<PortfolioManager.BusinessModel.Money>(CalculateTotalPayedOut, PrefetchTotalPayedOut, SetupTotalPayedOutChangedTriggers);
        this._averageYieldOnCostByYear = new DeferredValue<IReadOnlyDictionary<int, decimal>>(CalculateAverageYieldOnCostByYear, PrefetchAverageYieldOnCostByYear, SetupAverageYieldOnCostByYearTriggers);
    }
    #endregion

    #region public
    public void SetDateRange(DateTime fromDate, DateTime toDate)
    {
        // The time of day is dropped from both bounds, and the filter below includes both ends of
        // the range.
        fromDate = fromDate.Date;
        toDate = toDate.Date;
        this.AddFilter(i => i.IncomePaymentDate >= fromDate && i.IncomePaymentDate <= toDate);
    }

    public PortfolioManager.BusinessModel.Currency BaseCurrency => this._currency;
    public PortfolioManager.BusinessModel.Money TotalNetIncomeAmount => this._totalNetIncomeAmount.Value;
    public PortfolioManager.BusinessModel.Money TotalReinvested => this._totalReinvested.Value;
    public PortfolioManager.BusinessModel.Money TotalReinvestedProfitLoss => this._totalReinvestedProfitLoss.Value;
    public PortfolioManager.BusinessModel.Money TotalPayedOut => this._totalPayedOut.Value;
    public IReadOnlyDictionary<int, decimal> AverageYieldOnCostByYear => this._averageYieldOnCostByYear.Value;
    #endregion

    #region private
    private Money CalculateTotalNetIncomeAmount()
    {
        // The sum starts at zero, so an empty list gives a zero Money. Because the sum is a
        // decimal?, one null conversion makes it null, and it stays null for the rest of the loop.
        decimal? value = 0m;
        foreach (T item in this.BusinessModels)
            value += (decimal?)this.BusinessModelState.CurrencyConverter.Convert(item.NetIncomeAmount, this.BaseCurrency, item.IncomePaymentDate);

        return new Money(this.BaseCurrency, value);
    }

    private void SetupTotalNetIncomeAmountChangedTriggers()
    {
        // The subscription path covers NetIncomeAmount on every item in BusinessModels. A change
        // calls SetChangedTotalNetIncomeAmount, which resets the cached total.
        this.GetPropertyChangedLinks().SubscribeLazy(this, i => i.BusinessModels.Reduce().NetIncomeAmount, this.SetChangedTotalNetIncomeAmount, () => TotalNetIncomeAmount);
    }

    private void SetChangedTotalNetIncomeAmount()
    {
        this._totalNetIncomeAmount.Reset();
    }

    private Money CalculateTotalReinvested()
    {
        decimal? value = 0m;
        foreach (T item in this.BusinessModels)
            value += (decimal?)this.BusinessModelState.CurrencyConverter.Convert(item.Trades.TotalBuyNetAmount, this.BaseCurrency, item.IncomePaymentDate);

        return new Money(this.BaseCurrency, value);
    }

    private void PrefetchTotalReinvested()
    {
        // Loads the OpenShareTradeObjects collection of every item's IncomeBaseObject in one batch
        // through a newly created unit of work.
        IEnumerable<IncomeBaseObject> incomeBaseObjects = this.BusinessModels.Select(i => i.IncomeBaseObject);
        UnitOfWork unitOfWork = this.BusinessModelState.Session.GetSession().CreateUnitOfWork();
        PrefetchExtensions.PrefetchCollection(unitOfWork, incomeBaseObjects, new Expression<Func<IncomeBaseObject, object>>[] { i => i.OpenShareTradeObjects });
    }

    private void SetupTotalReinvestedChangedTriggers()
    {
        this.GetPropertyChangedLinks().SubscribeLazy(this, i => i.BusinessModels.Reduce().Trades.TotalBuyNetAmount, this.SetChangedTotalReinvested, () => TotalReinvested);
    }

    private void SetChangedTotalReinvested()
    {
        this._totalReinvested.Reset();
    }

    private Money CalculateTotalReinvestedProfitLoss()
    {
        decimal? value = 0m;
        foreach (T item in this.BusinessModels)
            value += (decimal?)this.BusinessModelState.CurrencyConverter.Convert(item.Trades.TotalProfitLoss, this.BaseCurrency, item.IncomePaymentDate);

        return new Money(this.BaseCurrency, value);
    }

    private void PrefetchTotalReinvestedProfitLoss()
    {
        // Prefetches the same collection as PrefetchTotalReinvested, because both totals read from
        // each item's Trades.
        IEnumerable<IncomeBaseObject> incomeBaseObjects = this.BusinessModels.Select(i => i.IncomeBaseObject);
        UnitOfWork unitOfWork = this.BusinessModelState.Session.GetSession().CreateUnitOfWork();
        PrefetchExtensions.PrefetchCollection(unitOfWork, incomeBaseObjects, new Expression<Func<IncomeBaseObject, object>>[] { i => i.OpenShareTradeObjects });
    }

    private void SetupTotalReinvestedProfitLossChangedTriggers()
    {
        this.GetPropertyChangedLinks().SubscribeLazy(this, i => i.BusinessModels.Reduce().Trades.TotalProfitLoss, this.SetChangedTotalReinvestedProfitLoss, () => TotalReinvestedProfitLoss);
    }

    private void SetChangedTotalReinvestedProfitLoss()
    {
        this._totalReinvestedProfitLoss.Reset();
    }

    private Money CalculateTotalPayedOut()
    {
        decimal? value = 0m;
        foreach (T item in this.BusinessModels)
            value += (decimal?)this.BusinessModelState.CurrencyConverter.Convert(item.Payouts.TotalAmount, this.BaseCurrency, item.IncomePaymentDate);

        return new Money(this.BaseCurrency, value);
    }

    private void PrefetchTotalPayedOut()
    {
        IEnumerable<IncomeBaseObject> incomeBaseObjects = this.BusinessModels.Select(i => i.IncomeBaseObject);
        UnitOfWork unitOfWork = this.BusinessModelState.Session.GetSession().CreateUnitOfWork();
        // Loads PayoutObjects for every IncomeBaseObject before the payouts total is calculated.
        PrefetchExtensions.PrefetchCollection(unitOfWork, incomeBaseObjects, new Expression<Func<IncomeBaseObject, object>>[] { i => i.PayoutObjects });
    }

    private void SetupTotalPayedOutChangedTriggers()
    {
        // Resets the payout total whenever Payouts.TotalAmount changes on any item.
        this.GetPropertyChangedLinks().SubscribeLazy(this, i => i.BusinessModels.Reduce().Payouts.TotalAmount, this.SetChangedTotalPayedOut, () => TotalPayedOut);
    }

    private void SetChangedTotalPayedOut()
    {
        this._totalPayedOut.Reset();
    }

    private IReadOnlyDictionary<int, decimal> CalculateAverageYieldOnCostByYear()
    {
        // The first pass sums yields per ticker per year. The year comes from ExIncomeDate, not
        // from the payment date that SetDateRange filters on. A null AverageYieldOnCost counts as
        // zero.
        var avgYearValues = new Dictionary<Tuple<TickerKey, int>, decimal>();
        foreach (T tradeObject in this.BusinessModels)
        {
            var key = Tuple.Create(tradeObject.StockTicker.TickerKey, tradeObject.ExIncomeDate.Year);
            if (!avgYearValues.TryGetValue(key, out decimal value))
                avgYearValues[key] = tradeObject.AverageYieldOnCost ?? 0m;
            else
                avgYearValues[key] = value + (tradeObject.AverageYieldOnCost ?? 0m);
        }

        // The tree collects several values under one key, so each year maps to one summed value
        // per ticker.
        var yearDictionary = new PropertyDependencyTree<int, decimal>();
        foreach (var item in avgYearValues)
            yearDictionary.Add(item.Key.Item2, item.Value);

        // Using a SortedDictionary returns the years in ascending order.
        SortedDictionary<int, decimal> result = new SortedDictionary<int, decimal>();
        // Each year's result is the mean of its per-ticker sums. Example: ticker A has two items
        // yielding 2 and 3, so it sums to 5. Ticker B has one item yielding 4. The year then gets
        // (5 + 4) / 2 = 4.5.
        foreach (var item in yearDictionary)
            result.Add(item.Key, item.Value.Sum() / item.Value.Count);
        return result;
    }

    private void PrefetchAverageYieldOnCostByYear()
    {
        IEnumerable<IncomeBaseObject> incomeBaseObjects = this.BusinessModels.Select(i => i.IncomeBaseObject);
        UnitOfWork unitOfWork = this.BusinessModelState.Session.GetSession().CreateUnitOfWork();
        // Loads the assigned income quantity objects and, through them, each one's
        // OpenTradeBaseObject.
        PrefetchExtensions.PrefetchCollection(unitOfWork, incomeBaseObjects, new Expression<Func<IncomeBaseObject, object>>[]
        {
            i => i.AssignedIncomeQuantityObjects,
            i => i.AssignedIncomeQuantityObjects.Reduce().OpenTradeBaseObject
        });
    }

    private void SetupAverageYieldOnCostByYearTriggers()
    {
        // Resets the yearly averages whenever AverageYieldOnCost changes on any item.
        this.GetPropertyChangedLinks().SubscribeLazy(this, i => i.BusinessModels.Reduce().AverageYieldOnCost, this.SetChangedAverageYieldOnCostByYear, () => AverageYieldOnCostByYear);
    }

    private void SetChangedAverageYieldOnCostByYear()
    {
        this._averageYieldOnCostByYear.Reset();
    }
    #endregion
}
