/*
 * Holds a read-only map from each TickerKey to its trade expenses, which is supplied at
 * construction and never changed afterwards.
 */
using System.Collections.Generic;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;

public sealed class TradeExpenseIndex
{
    private readonly IReadOnlyDictionary<TickerKey, IReadOnlyCollection<ITradeExpense>> _tickerKeyExpenses;

    public TradeExpenseIndex(IReadOnlyDictionary<TickerKey, IReadOnlyCollection<ITradeExpense>> tickerKeyExpenses)
    {
        _tickerKeyExpenses = tickerKeyExpenses;
    }

    /// <summary>
    /// Returns the same dictionary instance that was passed to the constructor, without copying it.
    /// </summary>
    public IReadOnlyDictionary<TickerKey, IReadOnlyCollection<ITradeExpense>> GetTradeExpenses() => _tickerKeyExpenses;
}
