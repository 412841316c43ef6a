/*
 * Base for lists of trade expenses. The list is filled once at construction and then narrowed by
 * date conditions added through AddFilter.
 */
using PortfolioManager.BusinessModel;
using System;

public abstract class TradeExpenseDateFilter : FilterableBusinessModelList<ITradeExpense>
{
    protected TradeExpenseDateFilter(IBusinessModelState businessModelState, System.Collections.Generic.IEnumerable<ITradeExpense> tradeExpenses) : base(businessModelState)
    {
        AddBusinessModelRange(tradeExpenses);
    }

    public void FilterByTransactionDate(DateTime afterDate, DateTime beforeDate) => AddFilter(x => x.TransactionDateTime >= afterDate && x.TransactionDateTime <= beforeDate);

    public void FilterByTransactionDateBefore(DateTime date) => AddFilter(x => x.TransactionDateTime <= date);

    /// <summary>
    /// Unlike FilterByTransactionDateBefore, this excludes an expense dated exactly at the given
    /// date, because it uses &lt; rather than &lt;=.
    /// </summary>
    public void FilterByAccountTransactionDateBefore(DateTime date) => AddFilter(x => x.TransactionDateTime < date);

    /// <summary>
    /// Both "After" methods test the same TransactionDateTime property. With an expense and a date
    /// both at noon, this one keeps the expense (&gt;=), while FilterByTransactionDateAfter drops
    /// it (&gt;).
    /// </summary>
    public void FilterByAccountTransactionDateAfter(DateTime date) => AddFilter(x => x.TransactionDateTime >= date);

    public void FilterByTransactionDateAfter(DateTime date) => AddFilter(x => x.TransactionDateTime > date);

    public void FilterByIsTransactionDateAccountTransactionDateDifferent(bool isDifferent) => AddFilter(x => x.IsTransactionDateTimeDifferent == isDifferent);
}
